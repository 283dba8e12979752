/*
 * Checks whether a URL answers a HEAD request within 1.2 seconds.
 */
using SelectBusiness;
using System;
using System.Net;
using System.Windows;

namespace SelectDesktop.Tools
{
    public static class WebMethods
    {
        public static bool URLExists(string url)
        {
            bool urlExists = false;
            WebRequest webRequest = WebRequest.Create(url);
            webRequest.Timeout = 1200; // miliseconds
            webRequest.Method = "HEAD";

            HttpWebResponse response = null;
            try
            {
                response = (HttpWebResponse)webRequest.GetResponse();

                urlExists = true;
            }
            catch (Exception ex)
            {
                // Any failure, including an error status that the request reports as an exception,
                // shows its message to the user and leaves the result false.
                ex.ToDebugLog();
                MessageBox.Show(ex.Message);
            }
            finally
            {
                if (response != null)
                    response.Close();
            }

            return urlExists;
        }
    }
}
