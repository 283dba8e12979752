/*
 * Splits selection results into compressors without and with a fatal error. In the same pass it
 * works out which optional table columns the list needs: a percent column when any compressor is
 * digital, a family column when family indexes differ, and speed or RPM columns for variable-speed
 * or CO2 units. SetDataColumnVisibility later toggles one parameter's data items across every
 * compressor, errored ones included.
 */
using SelectBusiness.Models;
using System.Collections.Generic;
using SelectBusiness.SelectObjects;

namespace SelectBusiness
{
    public class SelectionList
    {
        /// <summary>
        /// A null list throws at Count, and an empty list leaves both result lists empty and every
        /// flag false. CompressorData keeps the caller's list reference, so later changes to that
        /// list show through.
        /// </summary>
        public SelectionList(List<SelectionListCompressor> selectionListCompressor)
        {
            NeedsSpeedColumn = false;
            NeedsSpeedRPMColumn = false;
            NeedsPercentcolumn = false;
            NeedsFamilycolumn = false;
            CompressorData = selectionListCompressor;
            ValidCompressors = new List<SelectionListCompressor>();
            ErrorCompressors = new List<SelectionListCompressor>();
            var initFamily = selectionListCompressor.Count > 0 ? selectionListCompressor[0].FamilyIndex : 0;
            foreach (var c in selectionListCompressor)
            {
                if (c.IsFatalError)
                {
                    ErrorCompressors.Add(c);
                }
                else
                {
                    ValidCompressors.Add(c);
                }
                if (c.IsDigital)
                {
                    NeedsPercentcolumn = true;
                }
                // The first compressor's family is the baseline; any compressor with a different
                // FamilyIndex turns the family column on.
                if (initFamily > c.FamilyIndex || initFamily < c.FamilyIndex)
                {
                    NeedsFamilycolumn = true;
                }
                // Synchronous units need the RPM column and others the plain speed column, so a
                // mixed list sets both.
                if (c.IsVariableSpeed || c.IsCo2Unit)
                {
                    if (c.IsSynchronous)
                    {
                        NeedsSpeedRPMColumn = true;
                    }
                    else
                    {
                        NeedsSpeedColumn = true;
                    }
                }
            }
        }
        public bool NeedsSpeedColumn { get; set; }
        public bool NeedsSpeedRPMColumn { get; set; }
        public bool NeedsPercentcolumn { get; set; }
        public bool NeedsFamilycolumn { get; set; }
        public List<SelectionListCompressor> CompressorData { get; private set; }
        public List<SelectionListCompressor> ValidCompressors { get; private set; }
        public List<SelectionListCompressor> ErrorCompressors { get; private set; }

        public void SetDataColumnVisibility(Params parameter, bool isVisible)
        {
            foreach (var compressor in CompressorData)
            {
                foreach (var param in compressor.DataItems)
                {
                    if (param.Parameter == parameter)
                    {
                        param.Visible = isVisible;
                    }
                }
            }
        }
    }
}
