/*
 * Reads the setup and deployment section for a server product from XML: a details link, a trimmed
 * description, and an action button with install and uninstall actions, plus a licence-type dialog
 * with key/value options. LoadFromStorageCore builds all of these in one pass, so Description
 * stays empty and ActionButton and InstallationTypeForm stay null until it runs. The helper
 * classes take their XElement in the constructor and read required children directly.
 */
using System;
using System.Collections.Generic;
using System.Xml.Linq;

namespace DalreNia.MapSuite.ProductCenter
{
    internal class ProductRelatedSetupDepolymentSubPart : ProductRelatedSubPart
    {
        public ProductRelatedSetupDepolymentSubPart()
        {
            description = string.Empty;
        }

        #region Private Fields

        /// <summary>
        /// Passed as the fallback when the description element is absent.
        /// </summary>
        private const string descriptionDefaultValue = "";

        private string description;

        private ProductionServerButton actionButtont;
        
        #endregion

        #region Public Properties

        public string Description
        {
            get { return description; }
        }

        public ProductionServerButton ActionButton
        {
            get { return actionButtont; }
        }

        #endregion

        #region Internal Properties

        /// <summary>
        /// Assigned together with the action button during loading, and settable from anywhere
        /// inside the assembly.
        /// </summary>
        internal ProductionServerInstallTypeForm InstallationTypeForm { get; set; }
        
        #endregion

        protected override void LoadFromStorageCore(XElement xElement)
        {
            if (xElement != null)
            {
                // moreDetail is required here: if it is absent, the next line calls Element on
                // null and throws.
                var moreDetailElement = xElement.Element("moreDetail");
                var moreDetailtextElement = moreDetailElement.Element("text");
                MoreDetail.Text = ProductCenterXmlSource.GetElementValue(moreDetailtextElement, string.Empty);
                var moreDetailherfElement = moreDetailElement.Element("herf");
                MoreDetail.Herf = ProductCenterXmlSource.GetElementValue(moreDetailherfElement, string.Empty);

                var descriptionElement = xElement.Element("description");
                description = ProductCenterXmlSource.GetElementValue(descriptionElement, descriptionDefaultValue);
                // Trimming strips the whitespace around the text, such as indentation left by a
                // multi-line XML element.
                description = description.Trim();

                actionButtont = new ProductionServerButton(xElement.Element("button"));
                // The dialog data sits inside the button element, so button must be present and
                // must contain serverLicenseTypeForm.
                InstallationTypeForm = new ProductionServerInstallTypeForm(xElement.Element("button").Element("serverLicenseTypeForm"));
            }
        }
    }

    internal class ProductionServerInstallTypeForm
    {
        /// <summary>
        /// Every child read through Value is required; a missing dialogTitle, title or description,
        /// or an option without a key or value, throws NullReferenceException.
        /// </summary>
        public ProductionServerInstallTypeForm(XElement xElement)
        {
            dialogTitle = xElement.Element("dialogTitle").Value;
            title = xElement.Element("title").Value;
            description = xElement.Element("description").Value;
            options = new Dictionary<string, string>();
            // Zero option elements give an empty dictionary; two options with the same key make
            // Dictionary.Add throw ArgumentException.
            foreach (XElement item in xElement.Elements("option"))
            {
                options.Add(item.Element("key").Value, item.Element("value").Value);
            }
        }

        string dialogTitle;
        public string DialogTitle
        {
            get { return dialogTitle; }
            set { dialogTitle = value; }
        }

        string title;
        public string Title
        {
            get { return title; }
            set { title = value; }
        }

        string description;
        public string Description
        {
            get { return description; }
            set { description = value; }
        }

        Dictionary<string, string> options;
        /// <summary>
        /// The dictionary itself is returned, so callers can change its contents even though there
        /// is no setter.
        /// </summary>
        public Dictionary<string, string> Options
        {
            get { return options; }
        }
    }

    internal class ProductionServerButton
    {

        /// <summary>
        /// The button needs system32Url, text, install and uninstall children, and both actions
        /// need key and text, or construction throws.
        /// </summary>
        public ProductionServerButton(XElement xElement)
        {
            DownloadUrl = xElement.Element("system32Url").Value;
            Text = xElement.Element("text").Value;
            var installElement = xElement.Element("install");
            Install = new ProductionServerAction(installElement.Element("key").Value, installElement.Element("text").Value);
            var uninstallElement = xElement.Element("uninstall");
            Uninstall = new ProductionServerAction(uninstallElement.Element("key").Value, uninstallElement.Element("text").Value);
        }
        #region Private Fields

        private ProductionServerAction install;
        private ProductionServerAction uninstall;

        private string downloadUrl;

        private string text;

        #endregion

        public string Text
        {
            get { return text; }
            set { text = value; }
        }

        internal ProductionServerAction Install
        {
            get { return install; }
            set { install = value; }
        }

        internal ProductionServerAction Uninstall
        {
            get { return uninstall; }
            set { uninstall = value; }
        }

        public string DownloadUrl
        {
            get { return downloadUrl; }
            set { downloadUrl = value; }
        }
    }

    internal class ProductionServerAction
    {
        /// <summary>
        /// Pairs an action key with its display text.
        /// </summary>
        public ProductionServerAction(string key, string text)
        {
            Key = key;
            Text = text;
        }
        private string key;

        public string Key
        {
            get { return key; }
            set { key = value; }
        }
        private string text;

        public string Text
        {
            get { return text; }
            set { text = value; }
        }
    }
}
