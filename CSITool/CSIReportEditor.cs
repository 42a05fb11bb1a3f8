/*
 * Hosts the CSI settings panel that a report editor embeds, handing out the panel, a validation
 * delegate and an on-show delegate through its properties. The constructor fills the combo boxes,
 * and each time the page is shown the utility list is refreshed from the zip code of the host's
 * current report, with either the data panel or the "not available" panel placed in the settings
 * panel. The typed properties map combo selections to enums, by index for customer, incentive and
 * mounting, and by stored item for utility. The fields isCSIEnabled and lastLocation decide
 * whether the utility list is rebuilt.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using BrinoTra.Plugin.Interfaces;
using BrinoTra.Plugin.Types;

namespace CSITool
{
    [System.ComponentModel.Localizable(false)]
    public partial class CSIReportEditor: Form
    {
        /// <summary>
        /// Set only when the current location's zip code is supported, cleared when the location
        /// differs from lastLocation, and read by the on-show and validation delegates.
        /// </summary>
        private bool isCSIEnabled;

        //The properties

        public CSIReportEditor()
        {
            // Must run first, because the fill methods below work on the controls it creates.
            InitializeComponent();
            FillCSIUtilityComboBox();
            FillCSIIncentiveType();
            FillCSIMountingMethod();
            // Index 0 is "Not Applicable", which validation rejects while CSI is enabled.
            cmbCustomerType.SelectedIndex = 0;

        }

        public Panel GetPanel
        {
            get { return panCSISettings; }
        }

        public ReportPageValidate GetValidator
        {
            get { return ValidateCSISettings; }
        }

        /// <summary>
        /// Method to get the onshow delegate
        /// </summary>
        public ReportPageShow GetOnShow
        {
            get
            {
                return OnPageShow;
            }
        }

        /// <summary>
        /// Method which allows changes to be made to the plugins before the report editor form is shown
        /// </summary>
        /// <param name="report">The report for the UI's data</param>
        /// <returns>true if the plugin page should be shown, false otherwise</returns>
        private bool OnPageShow(IReport report)
        {
            // A substring match, so any report type containing "CSI" shows this page; all others
            // get false.
            if (report.ReportType.Contains("CSI"))
            {
                // Refreshed before isCSIEnabled is read, since that flag depends on the current
                // report's location.
                FillCSIUtilityComboBox();
                if(isCSIEnabled)
                {
                    panCSINotAvailable.Visible = false;
                    panCSIData.Visible = true;
                    // Detaching the unused panel leaves only one child docked at the top of the
                    // settings panel.
                    panCSINotAvailable.Parent = null;
                    panCSIData.Parent = panCSISettings;
                    panCSIData.Dock = DockStyle.Top;
                    
                }
                else
                {
                    panCSIData.Visible = false;
                    panCSINotAvailable.Visible = true;
                    panCSIData.Parent = null;
                    panCSINotAvailable.Parent = panCSISettings;
                    panCSINotAvailable.Dock = DockStyle.Top;

                }
                return true;
            }
            else
            {
                return false;
            }

        }
        public CSICustomerType CustomerType
        {
            get
            {
                // The index becomes the enum value, so item order must match the enum's numbers;
                // with no selection the cast yields -1.
                return (CSICustomerType)cmbCustomerType.SelectedIndex;
            }

            set
            {
                cmbCustomerType.SelectedIndex = (int)value;
            }
        }

        public CSIUtilityType UtilityType
        {
            get
            {
                if (cmbUtilityType.SelectedItem != null)
                {
                    // Items are stored as enum values, so the selected item unboxes directly.
                    return (CSIUtilityType)cmbUtilityType.SelectedItem;
                }
                return CSIUtilityType.Undefined;
            }

            set
            {
                FillCSIUtilityComboBox();
                // A value missing from the rebuilt list, for example one saved for an unsupported
                // zip code, is appended so it can still be selected.
                int index = cmbUtilityType.Items.IndexOf(value);
                if (index < 0)
                {
                    cmbUtilityType.Items.Add(value);
                    index = cmbUtilityType.Items.IndexOf(value);
                }
                cmbUtilityType.SelectedIndex = index;
            }
        }

        public CSIIncentiveType IncentiveType
        {
            get
            {
                // Relies on EPBB and PBI sitting at indexes equal to their enum values; the setter
                // makes the same assumption.
                return (CSIIncentiveType)cmbIncentiveType.SelectedIndex;
            }

            set
            {
                cmbIncentiveType.SelectedIndex = (int)value;
            }
        }

        public CSIMountingMethod MountingMethod
        {
            get
            {
                // Items are display strings, so only their position links them to the enum.
                return (CSIMountingMethod)cmbMountingMethod.SelectedIndex;
            }

            set
            {
                cmbMountingMethod.SelectedIndex = (int)value;
            }
        }

        //The methods

        //This method will fill the utility type combobox with appropriate utility
        //types depending on the zipcode entered
        private void FillCSIUtilityComboBox()
        {
            CodedLocation location = CSITool.Host.CurrentReport.CodedLocation;
            //Clear the enabled state if the location has changed
            if (lastLocation != location)
            {
                isCSIEnabled = false;
            }
            // The list is rebuilt only while not yet enabled, so repeated calls for the same
            // supported location keep the items and the user's selection.
            if (location != null && !isCSIEnabled)
            {
                lastLocation = location;
                if (location.CodeType.Equals("ZipCode"))
                {
                    string zipCode = location.Code;
                    // An unsupported zip code leaves the flag false and the combo box as it was.
                    if (CSIUtilityZipManager.IsSupportedZipCode(zipCode))
                    {
                        //This zip code is eligible for CSI
                        isCSIEnabled = true;

                        //Keep track of the old selection
                        bool hadOldSelection = false;
                        CSIUtilityType oldSelection = CSIUtilityType.Undefined;
                        if (cmbUtilityType.SelectedItem != null)
                        {
                            oldSelection = (CSIUtilityType)cmbUtilityType.SelectedItem;
                            hadOldSelection = true;
                        }

                        //Clear out the combo box, but put in "undefined"
                        cmbUtilityType.Items.Clear();
                        // Undefined takes index 0, which validation treats as no utility chosen.
                        cmbUtilityType.Items.Add(CSIUtilityType.Undefined);

                        //Get the mapping utilities, and add them
                        List<CSIUtilityType> mapping;
                        if (CSIUtilityZipManager.TryGetUtilities(zipCode, out mapping))
                        {
                            foreach (CSIUtilityType utility in mapping)
                            {
                                cmbUtilityType.Items.Add(utility);
                            }
                        }

                        //Restore the old selection
                        cmbUtilityType.SelectedItem = hadOldSelection ? oldSelection : CSIUtilityType.Undefined;
                    }
                }

            }
        }

        //This method will fill the mounting method combobox
        private void FillCSIMountingMethod()
        {
            cmbMountingMethod.Items.Clear();
            string[] options = CSIMountingMethodStrings.Options;
            foreach (string s in options)
            {
                cmbMountingMethod.Items.Add(s);
            }
            // Throws if Options is empty, because index 0 would not exist.
            cmbMountingMethod.SelectedIndex = 0;
        }

        //This method will fill the incentive type combobox
        private void FillCSIIncentiveType()
        {
            cmbIncentiveType.Items.Clear();
            cmbIncentiveType.Items.Add(CSIIncentiveType.EPBB);
            cmbIncentiveType.Items.Add(CSIIncentiveType.PBI);
            cmbIncentiveType.SelectedIndex = 0;
        }

        /// <summary>
        /// Checks run only when CSI is enabled and stop at the first failure, so one error icon
        /// shows; for example utility index 0 (Undefined) fails before customer type is checked.
        /// </summary>
        bool ValidateCSISettings(IReport report)
        {
            errorProvider1.Clear();
            if (isCSIEnabled)
            {
                if (cmbUtilityType.SelectedIndex <= 0)
                {
                    errorProvider1.SetError(cmbUtilityType, "A utility must be selected");
                    return false;
                }
                if (cmbCustomerType.SelectedIndex <= 0)
                {
                    errorProvider1.SetError(cmbCustomerType, "A customer type must be selected");
                    return false;
                }
            }
            return true;
        }

        private void cmbUtilityorCustomerType_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Shared by both combo boxes, so changing either one clears any error shown on both.
            errorProvider1.Clear();
        }

        /// <summary>
        /// The location seen at the last rebuild attempt; it is updated only when the location is
        /// non-null and CSI is not yet enabled.
        /// </summary>
        private ExactLocation lastLocation;
    }
}
