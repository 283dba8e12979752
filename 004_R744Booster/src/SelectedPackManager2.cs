/*
 * Holds the pack chosen for each of the two pack types, variable and fixed, with flags recording
 * that a choice was made for each, and reports the selection state from them. A model set to null
 * still counts as chosen, so a complete selection can mean one pack, both or neither. The error
 * code is merged from the chosen packs by setErrorFromModels. Each assignment to it rewrites the
 * linked label's text from a resource string, while ShowError and ClearError toggle that label's
 * visibility.
 */
using R744SystemCore;
using SelectBusiness;
using SelectBusiness.SelectObjects;
using System.CodeDom;
using System.Collections.Generic;
using System.Windows.Forms;
using static R744Booster.OutputSummary;

namespace R744Booster
{
    class SelectedPackManager
    {
        private ErrorCode errorCode;
        private Label errorLabel;
        private OpConditions opCond;

        private PackItem varModel;
        private PackItem fixedModel;

        /// <summary>
        /// setModel sets these flags even when the pack passed is null, and only removeModels
        /// clears them, so the "only" and "none" queries can tell a deliberate empty choice from no
        /// choice yet.
        /// </summary>
        private bool varModelSelected = false;
        private bool fixModelSelected = false;


        public OpConditions OpCond { get => opCond; set => opCond = value; }
        public ErrorCode ErrorCode
        {
            get => errorCode; 
            // Each assignment, including the NoError set by ClearError, reformats the label text
            // when a label is linked; with no label only the field changes.
            set
            {
                errorCode = value;
                if (errorLabel != null)
                {
                    errorLabel.Text = string.Format(Properties.Resources.ResourceManager.GetString(GetErrorMessage(errorCode)), 30);
                }
            }
        }
        public Label ErrorLabel { get => errorLabel; set => errorLabel = value; }

        public void ClearError()
        {
            // clear the error by setting the field to No Error and hiding the Text
            ErrorCode = ErrorCode.NoError;
            ErrorLabel.Visible = false;
        }

        public void ShowError()
        {
            // show the Error-Label if there is an error
            if (errorCode != ErrorCode.NoError)
            {
                ErrorLabel.Visible = true;
            }
        }

        /// <summary>
        /// Takes the variable pack's error, then keeps whichever of that and the fixed pack's error
        /// has the larger enum value. A missing pack leaves the current code as it is, so with
        /// neither pack set nothing changes.
        /// </summary>
        public void setErrorFromModels()
        {
            if (varModel != null)
            {
                ErrorCode = varModel.ErrorCode;
            }

            if (fixedModel != null)
            {
                ErrorCode errorFixed = fixedModel.ErrorCode;
                ErrorCode = errorFixed > errorCode ? errorFixed : errorCode;
            }
        }

        /// <summary>
        /// Restores capacity to its maximum for either type. A variable pack also gets its maximum
        /// power back, while a fixed pack has both chosen counts set to zero. An unknown type, or
        /// no pack stored for the type, does nothing.
        /// </summary>
        public void resetModelData(PackType type)
        {
            PackItem selectedModel = getModel(type);
            if (selectedModel != null)
            {
                if (selectedModel.packType == PackType.Variable)
                {
                    selectedModel.capacity = selectedModel.maxCapacity;
                    selectedModel.power    = selectedModel.maxPower;
                }
                else if (selectedModel.packType == PackType.Fixed)
                {
                    selectedModel.capacity = selectedModel.maxCapacity;
                    selectedModel.chosenNumber = 0;
                    selectedModel.chosenNumbermf = 0;
                }
            }
        }

        public PackItem getModel(PackType type)
        {
            switch(type)
            {
                case PackType.Variable: return this.varModel;
                case PackType.Fixed: return this.fixedModel;
                default: return null;
            }
        }

        /// <summary>
        /// The list always has two entries, variable first and then fixed, and either may be null,
        /// so callers must skip null entries.
        /// </summary>
        public List<PackItem> getModels()
        {
            List<PackItem> modelList = new List<PackItem>() { varModel, fixedModel  };
            return modelList;
        }

        public void setModel(PackType type, PackItem pack)
        {
            switch (type)
            {
                case PackType.Variable:
                    varModel = pack;
                    varModelSelected = true;
                    break;
                case PackType.Fixed:
                    fixedModel = pack;
                    fixModelSelected = true;
                    break;
            }
        }

         public bool hasCompleteSelection()
        {
            return varModelSelected && fixModelSelected;
        }

        public bool isFixedModelOnly()
        {
            return hasCompleteSelection() && varModel == null && fixedModel != null;
        }

        public bool isVariableModelOnly()
        {
            return hasCompleteSelection() && varModel != null && fixedModel == null;
        }

        public bool hasAtleastOneSelected()
        {
            return varModel != null || fixedModel != null;
        }

        public bool hasNoModelSelected()
        {
            return hasCompleteSelection() && varModel == null && fixedModel == null;
        }

        public void removeModels()
        {
            varModelSelected = false;
            fixModelSelected = false;

            varModel = null;
            fixedModel = null; 
        }
    }
}
