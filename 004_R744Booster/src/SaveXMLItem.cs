/*
 * Defines three plain data holders built only from public fields, with no methods. One holds a
 * saved item's template version, system type, parameter lists and selection strings. The other two
 * hold user details and project details. No field has an initializer, so lists and strings start
 * as null, numbers as zero and the flag as false until a caller sets them.
 */
using System;
using System.Xml.Serialization;
using System.Xml.XPath;
using System.Windows.Forms;
using System.Collections;

namespace R744Booster
{
    public class SaveXMLItem
    {
        /// <summary>
        /// As a const, this value belongs to the type rather than to each instance. The
        /// per-instance version value is held in templateVersion.
        /// </summary>
        public const Int32 CurrentVersionOfTemplate = 600;

        public Int32 templateVersion;
        public String systemType;

        /// <summary>
        /// ArrayList is untyped, so nothing in this code fixes what type of elements these lists
        /// hold.
        /// </summary>
        public ArrayList listLTParam;
        public ArrayList listMTParam;
        public ArrayList listPCParam;
        public ArrayList projectDetails;
        public ArrayList userDetails;

        //For isParallel Compression Only
        public Boolean isParallelCompression;
        public double overallSystemCOPwoPC;

        public String selLTVar;
        public String selLTFix;
        public String selScrollStreamLT;
        
        public String selMTVar;
        public String selMTFix;
        public String selScrollStreamMT;

        public String selPCFix;
        public String selPCVar;
    }

    public class CurrentUserDetails
    {
        public ArrayList userDetails;

        public ArrayList usersList;

        public String currentLoginUser;
        public String currentUserName;
        public String currentUserAddress1;
        public String currentUserAddress2;
        public String currentUserAddress3;
        public String currentUserPostalZipCode;
        public String currentUserCountry;
        public String currentUserContact;
        public String currentUserEmail;
        public String currentUserTelephone;
    }

    public class CurrentProjectDetails
    {
        public ArrayList currentProjectDetails;

        public String currentProjectName;
        public String currentCustomerName;
        public String currentProjectAddress1;
        public String currentProjectAddress2;
        public String currentProjectAddress3;
        public String currentProjectPostalZipCode;
        public String currentProjectCountry;
        public String currentProjectContact;
        public String currentProjectEmail;
        public String currentProjectTelephone;
        public String currentProjectRemarks;
    }
}
