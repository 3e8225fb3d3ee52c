/*
 * Shows a fixed-size dialog with a sign-up panel on the left and a log-in panel on the right.
 * Logging in runs the credential check on a delegate's background thread. OnLoginCompleted then
 * returns to the UI thread and either closes the dialog with OK or shows the error. Signing up
 * first checks six required fields, then builds a URL-encoded form body, posts it from a task, and
 * reads the returned HTML page. An empty parsed message means success, and ShowRegisterUI then
 * swaps the left panel for the completion panel. While either request runs, both action buttons
 * are disabled, so a log-in and a sign-up never run at the same time from this form.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading.Tasks;
using System.Windows.Forms;
using System.Web;
using System.IO;

namespace DalreNia.MapSuite.ProductCenter
{
    /// <summary>
    /// Every control is a field created by InitializeComponent. The constructor then adds button
    /// captions, masks and handlers, so it must run after InitializeComponent.
    /// </summary>
    internal class UserAccountForm : Form
    {
        #region Controls

        private PictureBox pcbTop;
        private PictureBox pcbRight;
        private MsWrapLabel lblTitle;

        private Label lblSignUp;

        private WatermarkTextBoxContainer mtbLeftFirstName;
        private Label lblLeftFirstName;
        private WatermarkTextBoxContainer mtbLeftLastName;
        private Label lblLeftLastName;
        private WatermarkTextBoxContainer mtbLeftEmail;
        private Label lblLeftEmail;
        private WatermarkTextBoxContainer mtbLeftPassword;
        private Label lblLeftPassword;
        private WatermarkTextBoxContainer mtbLeftConfirmPassword;
        private Label lblLeftConfirmPassword;
        private WatermarkTextBoxContainer mtbLeftCompany;
        private Label lblLeftCompany;
        private CheckBox chkLeftSubscribe;
        private MsWrapLabel lblLeftSubscribe;
        private ElementLoadingCircle elcLeftRegister;
        private ElementButton ebLeftRegister;
        private MsWrapLabel lblLeftError;
        private MsPanel epLeft;

        private Label lblLogin;

        private WatermarkTextBoxContainer mtbRightEmail;
        private Label lblRightEmail;
        private WatermarkTextBoxContainer mtbRightPassword;
        private Label lblRightPassword;
        private CheckBox chkRightRememberMe;
        private LinkLabel lkbRightForgetPassword;
        private ElementLoadingCircle elcRightLogin;
        private ElementButton ebRightLogin;
        private MsWrapLabel lblRightError;

        #endregion
        private GroupBox gbSpliter;
        private PictureBox pIcon;
        /// <summary>
        /// Has the same location and size as epLeft and starts hidden, so ShowRegisterUI can show
        /// one panel in place of the other.
        /// </summary>
        private MsPanel epLeftComplete;
        private MsWrapLabel lblLeftCompleteDescription;
        private Label lblLeftCompleteEmail;
        private Label lblLeftCompletePhone;
        private Label lblLeftCompletePhone2;
        private LinkLabel lkbLeftCompleteEmail;
        private ElementButton ebLeftCompleteHomepage;
        private MsPanel epRight;

        public UserAccountForm()
        {
            InitializeComponent();

            // Only the three password boxes get a mask character; the name, email and company
            // boxes keep their plain text.
            mtbLeftPassword.TextBox.ActualPasswordChar = '*';
            mtbLeftConfirmPassword.TextBox.ActualPasswordChar = '*';
            ebLeftRegister.ButtonText.Text = "Create Account";
            // Each of the three ElementButtons gets the same caption offset inside the button, so
            // their captions line up the same way.
            ebLeftRegister.ButtonText.Location = new Point(19, 7);
            ebLeftRegister.Click += new EventHandler(EbLeftRegister_Click);

            mtbRightPassword.TextBox.ActualPasswordChar = '*';
            ebRightLogin.ButtonText.Text = "Log In";
            ebRightLogin.ButtonText.Location = new Point(19, 7);
            ebLeftCompleteHomepage.ButtonText.Text = "DalreNia Homepage";
            ebLeftCompleteHomepage.ButtonText.Location = new Point(19, 7);
            ebRightLogin.Click += new EventHandler(EbRightLogin_Click);
            lkbRightForgetPassword.LinkClicked += new LinkLabelLinkClickedEventHandler(LkbRightForgetPassword_LinkClicked);
            lkbLeftCompleteEmail.LinkClicked += new LinkLabelLinkClickedEventHandler(LkbLeftCompleteEmail_LinkClicked);
            ebLeftCompleteHomepage.Click += new EventHandler(EbLeftCompleteHomepage_Click);


        }

        /// <summary>
        /// Designer-style layout code: it creates every control, suspends layout while properties
        /// are set, then resumes it. Sign-up fields are nested in epLeft, contact details in
        /// epLeftComplete and log-in fields in epRight. Some asterisk labels are placed on the form
        /// itself at form coordinates instead of inside a panel. AcceptButton is ebRightLogin, so
        /// pressing Enter triggers a log-in. The completion controls all start disabled and hidden.
        /// </summary>
        private void InitializeComponent()
        {
            ButtonBorderStyle buttonBorderStyle2 = new ButtonBorderStyle();
            ButtonBorderStyle buttonBorderStyle3 = new ButtonBorderStyle();
            ButtonBorderStyle buttonBorderStyle4 = new ButtonBorderStyle();
            ButtonBorderStyle buttonBorderStyle5 = new ButtonBorderStyle();
            ButtonBorderStyle buttonBorderStyle6 = new ButtonBorderStyle();
            ButtonBorderStyle buttonBorderStyle7 = new ButtonBorderStyle();
            ButtonBorderStyle buttonBorderStyle8 = new ButtonBorderStyle();
            ButtonBorderStyle buttonBorderStyle9 = new ButtonBorderStyle();
            ButtonBorderStyle buttonBorderStyle10 = new ButtonBorderStyle();
            ButtonBorderStyle buttonBorderStyle11 = new ButtonBorderStyle();
            ButtonBorderStyle buttonBorderStyle12 = new ButtonBorderStyle();
            ButtonBorderStyle buttonBorderStyle13 = new ButtonBorderStyle();
            System.ComponentModel.ComponentResourceManager componentResourceManager1 = new System.ComponentModel.ComponentResourceManager(typeof(UserAccountForm));
            this.lblSignUp = new System.Windows.Forms.Label();
            this.lblLogin = new System.Windows.Forms.Label();
            this.pcbRight = new System.Windows.Forms.PictureBox();
            this.lblLeftEmail = new System.Windows.Forms.Label();
            this.lblLeftCompany = new System.Windows.Forms.Label();
            this.pcbTop = new System.Windows.Forms.PictureBox();
            this.gbSpliter = new System.Windows.Forms.GroupBox();
            this.pIcon = new System.Windows.Forms.PictureBox();
            this.lblRightEmail = new System.Windows.Forms.Label();
            this.lblRightPassword = new System.Windows.Forms.Label();
            this.lkbRightForgetPassword = new System.Windows.Forms.LinkLabel();
            this.epLeftComplete = new DalreNia.MapSuite.ProductCenter.MsPanel();
            this.ebLeftCompleteHomepage = new DalreNia.MapSuite.ProductCenter.ElementButton();
            this.lkbLeftCompleteEmail = new System.Windows.Forms.LinkLabel();
            this.lblLeftCompletePhone2 = new System.Windows.Forms.Label();
            this.lblLeftCompletePhone = new System.Windows.Forms.Label();
            this.lblLeftCompleteEmail = new System.Windows.Forms.Label();
            this.lblLeftCompleteDescription = new DalreNia.MapSuite.ProductCenter.MsWrapLabel();
            this.epLeft = new DalreNia.MapSuite.ProductCenter.MsPanel();
            this.mtbLeftFirstName = new DalreNia.MapSuite.ProductCenter.WatermarkTextBoxContainer();
            this.lblLeftFirstName = new System.Windows.Forms.Label();
            this.mtbLeftLastName = new DalreNia.MapSuite.ProductCenter.WatermarkTextBoxContainer();
            this.lblLeftLastName = new System.Windows.Forms.Label();
            this.mtbLeftEmail = new DalreNia.MapSuite.ProductCenter.WatermarkTextBoxContainer();
            this.mtbLeftPassword = new DalreNia.MapSuite.ProductCenter.WatermarkTextBoxContainer();
            this.lblLeftPassword = new System.Windows.Forms.Label();
            this.mtbLeftConfirmPassword = new DalreNia.MapSuite.ProductCenter.WatermarkTextBoxContainer();
            this.lblLeftConfirmPassword = new System.Windows.Forms.Label();
            this.mtbLeftCompany = new DalreNia.MapSuite.ProductCenter.WatermarkTextBoxContainer();
            this.chkLeftSubscribe = new System.Windows.Forms.CheckBox();
            this.lblLeftSubscribe = new DalreNia.MapSuite.ProductCenter.MsWrapLabel();
            this.elcLeftRegister = new DalreNia.MapSuite.ProductCenter.ElementLoadingCircle();
            this.ebLeftRegister = new DalreNia.MapSuite.ProductCenter.ElementButton();
            this.lblLeftError = new DalreNia.MapSuite.ProductCenter.MsWrapLabel();
            this.epRight = new DalreNia.MapSuite.ProductCenter.MsPanel();
            this.mtbRightEmail = new DalreNia.MapSuite.ProductCenter.WatermarkTextBoxContainer();
            this.mtbRightPassword = new DalreNia.MapSuite.ProductCenter.WatermarkTextBoxContainer();
            this.chkRightRememberMe = new System.Windows.Forms.CheckBox();
            this.elcRightLogin = new DalreNia.MapSuite.ProductCenter.ElementLoadingCircle();
            this.ebRightLogin = new DalreNia.MapSuite.ProductCenter.ElementButton();
            this.lblRightError = new DalreNia.MapSuite.ProductCenter.MsWrapLabel();
            this.lblTitle = new DalreNia.MapSuite.ProductCenter.MsWrapLabel();
            ((System.ComponentModel.ISupportInitialize)(this.pcbRight)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pcbTop)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pIcon)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.epLeftComplete)).BeginInit();
            this.epLeftComplete.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.epLeft)).BeginInit();
            this.epLeft.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.epRight)).BeginInit();
            this.epRight.SuspendLayout();
            this.SuspendLayout();
            // 
            // lblSignUp
            // 
            this.lblSignUp.AutoSize = true;
            this.lblSignUp.BackColor = System.Drawing.Color.White;
            this.lblSignUp.Font = new System.Drawing.Font("Arial", 18F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
            this.lblSignUp.ForeColor = System.Drawing.Color.FromArgb(((int) (((byte) (64)))), ((int) (((byte) (64)))), ((int) (((byte) (64)))));
            this.lblSignUp.Location = new System.Drawing.Point(11, 97);
            this.lblSignUp.Name = "lblSignUp";
            this.lblSignUp.Size = new System.Drawing.Size(264, 21);
            this.lblSignUp.TabIndex = 0;
            this.lblSignUp.Text = "Create new DalreNia Account?";
            // 
            // lblLogin
            // 
            this.lblLogin.AutoSize = true;
            this.lblLogin.BackColor = System.Drawing.Color.White;
            this.lblLogin.Font = new System.Drawing.Font("Arial", 18F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
            this.lblLogin.ForeColor = System.Drawing.Color.FromArgb(((int) (((byte) (64)))), ((int) (((byte) (64)))), ((int) (((byte) (64)))));
            this.lblLogin.Location = new System.Drawing.Point(413, 97);
            this.lblLogin.Name = "lblLogin";
            this.lblLogin.Size = new System.Drawing.Size(59, 21);
            this.lblLogin.TabIndex = 0;
            this.lblLogin.Text = "Log In";
            // 
            // pcbRight
            // 
            this.pcbRight.BackColor = System.Drawing.Color.White;
            this.pcbRight.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pcbRight.Location = new System.Drawing.Point(0, 0);
            this.pcbRight.Name = "pcbRight";
            this.pcbRight.Size = new System.Drawing.Size(795, 419);
            this.pcbRight.TabIndex = 0;
            this.pcbRight.TabStop = false;
            // 
            // lblLeftEmail
            // 
            this.lblLeftEmail.AutoSize = true;
            this.lblLeftEmail.BackColor = System.Drawing.Color.White;
            this.lblLeftEmail.Font = new System.Drawing.Font("Arial", 15.529F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
            this.lblLeftEmail.ForeColor = System.Drawing.Color.FromArgb(((int) (((byte) (64)))), ((int) (((byte) (64)))), ((int) (((byte) (64)))));
            this.lblLeftEmail.Location = new System.Drawing.Point(347, 246);
            this.lblLeftEmail.Name = "lblLeftEmail";
            this.lblLeftEmail.Size = new System.Drawing.Size(14, 18);
            this.lblLeftEmail.TabIndex = 6;
            this.lblLeftEmail.Text = "*";
            // 
            // lblLeftCompany
            // 
            this.lblLeftCompany.AutoSize = true;
            this.lblLeftCompany.BackColor = System.Drawing.Color.White;
            this.lblLeftCompany.Font = new System.Drawing.Font("Arial", 15.529F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
            this.lblLeftCompany.ForeColor = System.Drawing.Color.FromArgb(((int) (((byte) (64)))), ((int) (((byte) (64)))), ((int) (((byte) (64)))));
            this.lblLeftCompany.Location = new System.Drawing.Point(347, 182);
            this.lblLeftCompany.Name = "lblLeftCompany";
            this.lblLeftCompany.Size = new System.Drawing.Size(14, 18);
            this.lblLeftCompany.TabIndex = 12;
            this.lblLeftCompany.Text = "*";
            // 
            // pcbTop
            // 
            this.pcbTop.BackColor = System.Drawing.Color.White;
            this.pcbTop.Dock = System.Windows.Forms.DockStyle.Top;
            this.pcbTop.Location = new System.Drawing.Point(0, 0);
            this.pcbTop.Name = "pcbTop";
            this.pcbTop.Size = new System.Drawing.Size(795, 85);
            this.pcbTop.TabIndex = 2;
            this.pcbTop.TabStop = false;
            // 
            // gbSpliter
            // 
            this.gbSpliter.BackColor = System.Drawing.Color.White;
            this.gbSpliter.Location = new System.Drawing.Point(-5, 82);
            this.gbSpliter.Name = "gbSpliter";
            this.gbSpliter.Size = new System.Drawing.Size(800, 2);
            this.gbSpliter.TabIndex = 55;
            this.gbSpliter.TabStop = false;
            // 
            // pIcon
            // 
            this.pIcon.BackColor = System.Drawing.Color.White;
            this.pIcon.Image = global::DalreNia.MapSuite.ProductCenter.Properties.Resources.Question;
            this.pIcon.Location = new System.Drawing.Point(27, 24);
            this.pIcon.Name = "pIcon";
            this.pIcon.Size = new System.Drawing.Size(30, 30);
            this.pIcon.TabIndex = 56;
            this.pIcon.TabStop = false;
            // 
            // lblRightEmail
            // 
            this.lblRightEmail.AutoSize = true;
            this.lblRightEmail.BackColor = System.Drawing.Color.White;
            this.lblRightEmail.Font = new System.Drawing.Font("Arial", 15.529F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
            this.lblRightEmail.ForeColor = System.Drawing.Color.FromArgb(((int) (((byte) (64)))), ((int) (((byte) (64)))), ((int) (((byte) (64)))));
            this.lblRightEmail.Location = new System.Drawing.Point(752, 149);
            this.lblRightEmail.Name = "lblRightEmail";
            this.lblRightEmail.Size = new System.Drawing.Size(14, 18);
            this.lblRightEmail.TabIndex = 1;
            this.lblRightEmail.Text = "*";
            // 
            // lblRightPassword
            // 
            this.lblRightPassword.AutoSize = true;
            this.lblRightPassword.BackColor = System.Drawing.Color.White;
            this.lblRightPassword.Font = new System.Drawing.Font("Arial", 15.529F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
            this.lblRightPassword.ForeColor = System.Drawing.Color.FromArgb(((int) (((byte) (64)))), ((int) (((byte) (64)))), ((int) (((byte) (64)))));
            this.lblRightPassword.Location = new System.Drawing.Point(752, 180);
            this.lblRightPassword.Name = "lblRightPassword";
            this.lblRightPassword.Size = new System.Drawing.Size(14, 18);
            this.lblRightPassword.TabIndex = 3;
            this.lblRightPassword.Text = "*";
            // 
            // lkbRightForgetPassword
            // 
            this.lkbRightForgetPassword.AutoSize = true;
            this.lkbRightForgetPassword.BackColor = System.Drawing.Color.White;
            this.lkbRightForgetPassword.Font = new System.Drawing.Font("Arial", 12.7F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
            this.lkbRightForgetPassword.LinkBehavior = System.Windows.Forms.LinkBehavior.NeverUnderline;
            this.lkbRightForgetPassword.LinkColor = System.Drawing.Color.FromArgb(((int) (((byte) (37)))), ((int) (((byte) (150)))), ((int) (((byte) (215)))));
            this.lkbRightForgetPassword.Location = new System.Drawing.Point(610, 213);
            this.lkbRightForgetPassword.Name = "lkbRightForgetPassword";
            this.lkbRightForgetPassword.Size = new System.Drawing.Size(140, 16);
            this.lkbRightForgetPassword.TabIndex = 5;
            this.lkbRightForgetPassword.TabStop = true;
            this.lkbRightForgetPassword.Text = "Forgot your password?";
            // 
            // epLeftComplete
            // 
            buttonBorderStyle2.BorderStyle = System.Drawing.Drawing2D.DashStyle.Solid;
            buttonBorderStyle2.Color = System.Drawing.Color.FromArgb(((int) (((byte) (221)))), ((int) (((byte) (221)))), ((int) (((byte) (221)))));
            buttonBorderStyle2.Thinkness = 1;
            this.epLeftComplete.BorderBottom = buttonBorderStyle2;
            buttonBorderStyle3.BorderStyle = System.Drawing.Drawing2D.DashStyle.Solid;
            buttonBorderStyle3.Color = System.Drawing.Color.FromArgb(((int) (((byte) (221)))), ((int) (((byte) (221)))), ((int) (((byte) (221)))));
            buttonBorderStyle3.Thinkness = 1;
            this.epLeftComplete.BorderLeft = buttonBorderStyle3;
            buttonBorderStyle4.BorderStyle = System.Drawing.Drawing2D.DashStyle.Solid;
            buttonBorderStyle4.Color = System.Drawing.Color.FromArgb(((int) (((byte) (221)))), ((int) (((byte) (221)))), ((int) (((byte) (221)))));
            buttonBorderStyle4.Thinkness = 1;
            this.epLeftComplete.BorderRight = buttonBorderStyle4;
            buttonBorderStyle5.BorderStyle = System.Drawing.Drawing2D.DashStyle.Solid;
            buttonBorderStyle5.Color = System.Drawing.Color.FromArgb(((int) (((byte) (221)))), ((int) (((byte) (221)))), ((int) (((byte) (221)))));
            buttonBorderStyle5.Thinkness = 1;
            this.epLeftComplete.BorderTop = buttonBorderStyle5;
            this.epLeftComplete.Controls.Add(this.ebLeftCompleteHomepage);
            this.epLeftComplete.Controls.Add(this.lkbLeftCompleteEmail);
            this.epLeftComplete.Controls.Add(this.lblLeftCompletePhone2);
            this.epLeftComplete.Controls.Add(this.lblLeftCompletePhone);
            this.epLeftComplete.Controls.Add(this.lblLeftCompleteEmail);
            this.epLeftComplete.Controls.Add(this.lblLeftCompleteDescription);
            this.epLeftComplete.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.epLeftComplete.Location = new System.Drawing.Point(11, 128);
            this.epLeftComplete.Name = "epLeftComplete";
            this.epLeftComplete.Size = new System.Drawing.Size(370, 270);
            this.epLeftComplete.TabIndex = 57;
            this.epLeftComplete.TabStop = false;
            this.epLeftComplete.Visible = false;
            // 
            // ebLeftCompleteHomepage
            // 
            this.ebLeftCompleteHomepage.BackColor = System.Drawing.Color.White;
            this.ebLeftCompleteHomepage.Cursor = System.Windows.Forms.Cursors.Hand;
            this.ebLeftCompleteHomepage.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.ebLeftCompleteHomepage.Enabled = false;
            this.ebLeftCompleteHomepage.Location = new System.Drawing.Point(10, 192);
            this.ebLeftCompleteHomepage.Name = "ebLeftCompleteHomepage";
            this.ebLeftCompleteHomepage.Size = new System.Drawing.Size(191, 30);
            this.ebLeftCompleteHomepage.TabIndex = 63;
            this.ebLeftCompleteHomepage.Visible = false;
            // 
            // lkbLeftCompleteEmail
            // 
            this.lkbLeftCompleteEmail.AutoSize = true;
            this.lkbLeftCompleteEmail.BackColor = System.Drawing.Color.White;
            this.lkbLeftCompleteEmail.Enabled = false;
            this.lkbLeftCompleteEmail.Font = new System.Drawing.Font("Arial", 12.7F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
            this.lkbLeftCompleteEmail.LinkBehavior = System.Windows.Forms.LinkBehavior.NeverUnderline;
            this.lkbLeftCompleteEmail.LinkColor = System.Drawing.Color.FromArgb(((int) (((byte) (37)))), ((int) (((byte) (150)))), ((int) (((byte) (215)))));
            this.lkbLeftCompleteEmail.Location = new System.Drawing.Point(54, 97);
            this.lkbLeftCompleteEmail.Name = "lkbLeftCompleteEmail";
            this.lkbLeftCompleteEmail.Size = new System.Drawing.Size(130, 16);
            this.lkbLeftCompleteEmail.TabIndex = 62;
            this.lkbLeftCompleteEmail.TabStop = true;
            this.lkbLeftCompleteEmail.Text = "sales@vendor.example";
            this.lkbLeftCompleteEmail.Visible = false;
            // 
            // lblLeftCompletePhone2
            // 
            this.lblLeftCompletePhone2.AutoSize = true;
            this.lblLeftCompletePhone2.Enabled = false;
            this.lblLeftCompletePhone2.Font = new System.Drawing.Font("Arial", 13F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
            this.lblLeftCompletePhone2.ForeColor = System.Drawing.Color.FromArgb(((int) (((byte) (64)))), ((int) (((byte) (64)))), ((int) (((byte) (64)))));
            this.lblLeftCompletePhone2.Location = new System.Drawing.Point(8, 155);
            this.lblLeftCompletePhone2.Name = "lblLeftCompletePhone2";
            this.lblLeftCompletePhone2.Size = new System.Drawing.Size(285, 16);
            this.lblLeftCompletePhone2.TabIndex = 61;
            this.lblLeftCompletePhone2.Text = "Phone (Outside North America): 1-555-010-0199";
            this.lblLeftCompletePhone2.Visible = false;
            // 
            // lblLeftCompletePhone
            // 
            this.lblLeftCompletePhone.AutoSize = true;
            this.lblLeftCompletePhone.Enabled = false;
            this.lblLeftCompletePhone.Font = new System.Drawing.Font("Arial", 13F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
            this.lblLeftCompletePhone.ForeColor = System.Drawing.Color.FromArgb(((int) (((byte) (64)))), ((int) (((byte) (64)))), ((int) (((byte) (64)))));
            this.lblLeftCompletePhone.Location = new System.Drawing.Point(8, 125);
            this.lblLeftCompletePhone.Name = "lblLeftCompletePhone";
            this.lblLeftCompletePhone.Size = new System.Drawing.Size(203, 16);
            this.lblLeftCompletePhone.TabIndex = 60;
            this.lblLeftCompletePhone.Text = "Phone (Toll-Free): 1-800-555-0100";
            this.lblLeftCompletePhone.Visible = false;
            // 
            // lblLeftCompleteEmail
            // 
            this.lblLeftCompleteEmail.AutoSize = true;
            this.lblLeftCompleteEmail.Enabled = false;
            this.lblLeftCompleteEmail.Font = new System.Drawing.Font("Arial", 13F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
            this.lblLeftCompleteEmail.ForeColor = System.Drawing.Color.FromArgb(((int) (((byte) (64)))), ((int) (((byte) (64)))), ((int) (((byte) (64)))));
            this.lblLeftCompleteEmail.Location = new System.Drawing.Point(8, 95);
            this.lblLeftCompleteEmail.Name = "lblLeftCompleteEmail";
            this.lblLeftCompleteEmail.Size = new System.Drawing.Size(49, 16);
            this.lblLeftCompleteEmail.TabIndex = 59;
            this.lblLeftCompleteEmail.Text = "E-mail:";
            this.lblLeftCompleteEmail.Visible = false;
            // 
            // lblLeftCompleteDescription
            // 
            this.lblLeftCompleteDescription.Enabled = false;
            this.lblLeftCompleteDescription.Font = new System.Drawing.Font("Arial", 13F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
            this.lblLeftCompleteDescription.ForeColor = System.Drawing.Color.FromArgb(((int) (((byte) (64)))), ((int) (((byte) (64)))), ((int) (((byte) (64)))));
            this.lblLeftCompleteDescription.LineSpacing = 5;
            this.lblLeftCompleteDescription.Location = new System.Drawing.Point(9, 16);
            this.lblLeftCompleteDescription.Name = "lblLeftCompleteDescription";
            this.lblLeftCompleteDescription.Size = new System.Drawing.Size(357, 58);
            this.lblLeftCompleteDescription.TabIndex = 58;
            this.lblLeftCompleteDescription.Text = "Thank you for signing up for a DalreNia account. An email has been sent to the ad" +
    "dress you provided that will instruct you in activating your account";
            this.lblLeftCompleteDescription.TextIndent = 0;
            this.lblLeftCompleteDescription.Visible = false;
            // 
            // epLeft
            // 
            buttonBorderStyle6.BorderStyle = System.Drawing.Drawing2D.DashStyle.Solid;
            buttonBorderStyle6.Color = System.Drawing.Color.FromArgb(((int) (((byte) (221)))), ((int) (((byte) (221)))), ((int) (((byte) (221)))));
            buttonBorderStyle6.Thinkness = 1;
            this.epLeft.BorderBottom = buttonBorderStyle6;
            buttonBorderStyle7.BorderStyle = System.Drawing.Drawing2D.DashStyle.Solid;
            buttonBorderStyle7.Color = System.Drawing.Color.FromArgb(((int) (((byte) (221)))), ((int) (((byte) (221)))), ((int) (((byte) (221)))));
            buttonBorderStyle7.Thinkness = 1;
            this.epLeft.BorderLeft = buttonBorderStyle7;
            buttonBorderStyle8.BorderStyle = System.Drawing.Drawing2D.DashStyle.Solid;
            buttonBorderStyle8.Color = System.Drawing.Color.FromArgb(((int) (((byte) (221)))), ((int) (((byte) (221)))), ((int) (((byte) (221)))));
            buttonBorderStyle8.Thinkness = 1;
            this.epLeft.BorderRight = buttonBorderStyle8;
            buttonBorderStyle9.BorderStyle = System.Drawing.Drawing2D.DashStyle.Solid;
            buttonBorderStyle9.Color = System.Drawing.Color.FromArgb(((int) (((byte) (221)))), ((int) (((byte) (221)))), ((int) (((byte) (221)))));
            buttonBorderStyle9.Thinkness = 1;
            this.epLeft.BorderTop = buttonBorderStyle9;
            this.epLeft.Controls.Add(this.mtbLeftFirstName);
            this.epLeft.Controls.Add(this.lblLeftFirstName);
            this.epLeft.Controls.Add(this.mtbLeftLastName);
            this.epLeft.Controls.Add(this.lblLeftLastName);
            this.epLeft.Controls.Add(this.mtbLeftEmail);
            this.epLeft.Controls.Add(this.mtbLeftPassword);
            this.epLeft.Controls.Add(this.lblLeftPassword);
            this.epLeft.Controls.Add(this.mtbLeftConfirmPassword);
            this.epLeft.Controls.Add(this.lblLeftConfirmPassword);
            this.epLeft.Controls.Add(this.mtbLeftCompany);
            this.epLeft.Controls.Add(this.chkLeftSubscribe);
            this.epLeft.Controls.Add(this.lblLeftSubscribe);
            this.epLeft.Controls.Add(this.elcLeftRegister);
            this.epLeft.Controls.Add(this.ebLeftRegister);
            this.epLeft.Controls.Add(this.lblLeftError);
            this.epLeft.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.epLeft.Location = new System.Drawing.Point(11, 128);
            this.epLeft.Name = "epLeft";
            this.epLeft.Size = new System.Drawing.Size(370, 270);
            this.epLeft.TabIndex = 1;
            this.epLeft.TabStop = false;
            // 
            // mtbLeftFirstName
            // 
            this.mtbLeftFirstName.BackColor = System.Drawing.Color.White;
            this.mtbLeftFirstName.BorderColor = System.Drawing.Color.FromArgb(((int) (((byte) (171)))), ((int) (((byte) (173)))), ((int) (((byte) (179)))));
            this.mtbLeftFirstName.Location = new System.Drawing.Point(15, 15);
            this.mtbLeftFirstName.Name = "mtbLeftFirstName";
            this.mtbLeftFirstName.SelectBorderColor = System.Drawing.Color.FromArgb(((int) (((byte) (86)))), ((int) (((byte) (157)))), ((int) (((byte) (229)))));
            this.mtbLeftFirstName.Size = new System.Drawing.Size(150, 25);
            this.mtbLeftFirstName.TabIndex = 1;
            this.mtbLeftFirstName.WatermakerText = "FIRST NAME";
            // 
            // lblLeftFirstName
            // 
            this.lblLeftFirstName.AutoSize = true;
            this.lblLeftFirstName.BackColor = System.Drawing.Color.White;
            this.lblLeftFirstName.Font = new System.Drawing.Font("Arial", 15.529F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
            this.lblLeftFirstName.ForeColor = System.Drawing.Color.FromArgb(((int) (((byte) (64)))), ((int) (((byte) (64)))), ((int) (((byte) (64)))));
            this.lblLeftFirstName.Location = new System.Drawing.Point(167, 23);
            this.lblLeftFirstName.Name = "lblLeftFirstName";
            this.lblLeftFirstName.Size = new System.Drawing.Size(14, 18);
            this.lblLeftFirstName.TabIndex = 2;
            this.lblLeftFirstName.Text = "*";
            // 
            // mtbLeftLastName
            // 
            this.mtbLeftLastName.BackColor = System.Drawing.Color.White;
            this.mtbLeftLastName.BorderColor = System.Drawing.Color.FromArgb(((int) (((byte) (171)))), ((int) (((byte) (173)))), ((int) (((byte) (179)))));
            this.mtbLeftLastName.Location = new System.Drawing.Point(183, 15);
            this.mtbLeftLastName.Name = "mtbLeftLastName";
            this.mtbLeftLastName.SelectBorderColor = System.Drawing.Color.FromArgb(((int) (((byte) (86)))), ((int) (((byte) (157)))), ((int) (((byte) (229)))));
            this.mtbLeftLastName.Size = new System.Drawing.Size(150, 25);
            this.mtbLeftLastName.TabIndex = 3;
            this.mtbLeftLastName.WatermakerText = "LAST NAME";
            // 
            // lblLeftLastName
            // 
            this.lblLeftLastName.AutoSize = true;
            this.lblLeftLastName.BackColor = System.Drawing.Color.White;
            this.lblLeftLastName.Font = new System.Drawing.Font("Arial", 15.529F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
            this.lblLeftLastName.ForeColor = System.Drawing.Color.FromArgb(((int) (((byte) (64)))), ((int) (((byte) (64)))), ((int) (((byte) (64)))));
            this.lblLeftLastName.Location = new System.Drawing.Point(335, 23);
            this.lblLeftLastName.Name = "lblLeftLastName";
            this.lblLeftLastName.Size = new System.Drawing.Size(14, 18);
            this.lblLeftLastName.TabIndex = 4;
            this.lblLeftLastName.Text = "*";
            // 
            // mtbLeftEmail
            // 
            this.mtbLeftEmail.BackColor = System.Drawing.Color.White;
            this.mtbLeftEmail.BorderColor = System.Drawing.Color.FromArgb(((int) (((byte) (171)))), ((int) (((byte) (173)))), ((int) (((byte) (179)))));
            this.mtbLeftEmail.Location = new System.Drawing.Point(15, 47);
            this.mtbLeftEmail.Name = "mtbLeftEmail";
            this.mtbLeftEmail.SelectBorderColor = System.Drawing.Color.FromArgb(((int) (((byte) (86)))), ((int) (((byte) (157)))), ((int) (((byte) (229)))));
            this.mtbLeftEmail.Size = new System.Drawing.Size(318, 25);
            this.mtbLeftEmail.TabIndex = 5;
            this.mtbLeftEmail.WatermakerText = "EMAIL";
            // 
            // mtbLeftPassword
            // 
            this.mtbLeftPassword.BackColor = System.Drawing.Color.White;
            this.mtbLeftPassword.BorderColor = System.Drawing.Color.FromArgb(((int) (((byte) (171)))), ((int) (((byte) (173)))), ((int) (((byte) (179)))));
            this.mtbLeftPassword.Location = new System.Drawing.Point(15, 79);
            this.mtbLeftPassword.Name = "mtbLeftPassword";
            this.mtbLeftPassword.SelectBorderColor = System.Drawing.Color.FromArgb(((int) (((byte) (86)))), ((int) (((byte) (157)))), ((int) (((byte) (229)))));
            this.mtbLeftPassword.Size = new System.Drawing.Size(150, 25);
            this.mtbLeftPassword.TabIndex = 7;
            this.mtbLeftPassword.WatermakerText = "PASSWORD";
            // 
            // lblLeftPassword
            // 
            this.lblLeftPassword.AutoSize = true;
            this.lblLeftPassword.BackColor = System.Drawing.Color.White;
            this.lblLeftPassword.Font = new System.Drawing.Font("Arial", 15.529F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
            this.lblLeftPassword.ForeColor = System.Drawing.Color.FromArgb(((int) (((byte) (64)))), ((int) (((byte) (64)))), ((int) (((byte) (64)))));
            this.lblLeftPassword.Location = new System.Drawing.Point(168, 85);
            this.lblLeftPassword.Name = "lblLeftPassword";
            this.lblLeftPassword.Size = new System.Drawing.Size(14, 18);
            this.lblLeftPassword.TabIndex = 8;
            this.lblLeftPassword.Text = "*";
            // 
            // mtbLeftConfirmPassword
            // 
            this.mtbLeftConfirmPassword.BackColor = System.Drawing.Color.White;
            this.mtbLeftConfirmPassword.BorderColor = System.Drawing.Color.FromArgb(((int) (((byte) (171)))), ((int) (((byte) (173)))), ((int) (((byte) (179)))));
            this.mtbLeftConfirmPassword.Location = new System.Drawing.Point(184, 79);
            this.mtbLeftConfirmPassword.Name = "mtbLeftConfirmPassword";
            this.mtbLeftConfirmPassword.SelectBorderColor = System.Drawing.Color.FromArgb(((int) (((byte) (86)))), ((int) (((byte) (157)))), ((int) (((byte) (229)))));
            this.mtbLeftConfirmPassword.Size = new System.Drawing.Size(150, 25);
            this.mtbLeftConfirmPassword.TabIndex = 9;
            this.mtbLeftConfirmPassword.WatermakerText = "CONFIRM PASSWORD";
            // 
            // lblLeftConfirmPassword
            // 
            this.lblLeftConfirmPassword.AutoSize = true;
            this.lblLeftConfirmPassword.BackColor = System.Drawing.Color.White;
            this.lblLeftConfirmPassword.Font = new System.Drawing.Font("Arial", 15.529F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
            this.lblLeftConfirmPassword.ForeColor = System.Drawing.Color.FromArgb(((int) (((byte) (64)))), ((int) (((byte) (64)))), ((int) (((byte) (64)))));
            this.lblLeftConfirmPassword.Location = new System.Drawing.Point(335, 85);
            this.lblLeftConfirmPassword.Name = "lblLeftConfirmPassword";
            this.lblLeftConfirmPassword.Size = new System.Drawing.Size(14, 18);
            this.lblLeftConfirmPassword.TabIndex = 10;
            this.lblLeftConfirmPassword.Text = "*";
            // 
            // mtbLeftCompany
            // 
            this.mtbLeftCompany.BackColor = System.Drawing.Color.White;
            this.mtbLeftCompany.BorderColor = System.Drawing.Color.FromArgb(((int) (((byte) (171)))), ((int) (((byte) (173)))), ((int) (((byte) (179)))));
            this.mtbLeftCompany.Location = new System.Drawing.Point(15, 111);
            this.mtbLeftCompany.Name = "mtbLeftCompany";
            this.mtbLeftCompany.SelectBorderColor = System.Drawing.Color.FromArgb(((int) (((byte) (86)))), ((int) (((byte) (157)))), ((int) (((byte) (229)))));
            this.mtbLeftCompany.Size = new System.Drawing.Size(319, 25);
            this.mtbLeftCompany.TabIndex = 11;
            this.mtbLeftCompany.WatermakerText = "COMPANY";
            // 
            // chkLeftSubscribe
            // 
            this.chkLeftSubscribe.BackColor = System.Drawing.Color.White;
            this.chkLeftSubscribe.Checked = true;
            this.chkLeftSubscribe.CheckState = System.Windows.Forms.CheckState.Checked;
            this.chkLeftSubscribe.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.chkLeftSubscribe.Location = new System.Drawing.Point(15, 144);
            this.chkLeftSubscribe.Name = "chkLeftSubscribe";
            this.chkLeftSubscribe.Size = new System.Drawing.Size(15, 24);
            this.chkLeftSubscribe.TabIndex = 13;
            this.chkLeftSubscribe.UseVisualStyleBackColor = false;
            // 
            // lblLeftSubscribe
            // 
            this.lblLeftSubscribe.BackColor = System.Drawing.Color.White;
            this.lblLeftSubscribe.Font = new System.Drawing.Font("Arial", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
            this.lblLeftSubscribe.ForeColor = System.Drawing.Color.FromArgb(((int) (((byte) (64)))), ((int) (((byte) (64)))), ((int) (((byte) (64)))));
            this.lblLeftSubscribe.LineSpacing = 3;
            this.lblLeftSubscribe.Location = new System.Drawing.Point(32, 147);
            this.lblLeftSubscribe.Name = "lblLeftSubscribe";
            this.lblLeftSubscribe.Size = new System.Drawing.Size(317, 31);
            this.lblLeftSubscribe.TabIndex = 14;
            this.lblLeftSubscribe.Text = "I want to receive the Map Suite monthly newsletter, featuring tips, code samples " +
    "and product updates.";
            this.lblLeftSubscribe.TextIndent = 0;
            // 
            // elcLeftRegister
            // 
            this.elcLeftRegister.BackColor = System.Drawing.Color.White;
            this.elcLeftRegister.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.elcLeftRegister.Enabled = false;
            this.elcLeftRegister.Location = new System.Drawing.Point(169, 197);
            this.elcLeftRegister.Name = "elcLeftRegister";
            this.elcLeftRegister.Size = new System.Drawing.Size(32, 21);
            this.elcLeftRegister.TabIndex = 15;
            this.elcLeftRegister.TabStop = false;
            // 
            // ebLeftRegister
            // 
            this.ebLeftRegister.BackColor = System.Drawing.Color.White;
            this.ebLeftRegister.Cursor = System.Windows.Forms.Cursors.Hand;
            this.ebLeftRegister.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.ebLeftRegister.Location = new System.Drawing.Point(15, 192);
            this.ebLeftRegister.Name = "ebLeftRegister";
            this.ebLeftRegister.Size = new System.Drawing.Size(150, 30);
            this.ebLeftRegister.TabIndex = 16;
            // 
            // lblLeftError
            // 
            this.lblLeftError.BackColor = System.Drawing.Color.White;
            this.lblLeftError.Font = new System.Drawing.Font("Arial", 12.7F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
            this.lblLeftError.ForeColor = System.Drawing.Color.Red;
            this.lblLeftError.LineSpacing = 0;
            this.lblLeftError.Location = new System.Drawing.Point(17, 232);
            this.lblLeftError.Name = "lblLeftError";
            this.lblLeftError.Size = new System.Drawing.Size(316, 16);
            this.lblLeftError.TabIndex = 17;
            this.lblLeftError.TextIndent = 0;
            this.lblLeftError.Visible = false;
            // 
            // epRight
            // 
            this.epRight.BackColor = System.Drawing.Color.White;
            buttonBorderStyle10.BorderStyle = System.Drawing.Drawing2D.DashStyle.Solid;
            buttonBorderStyle10.Color = System.Drawing.Color.FromArgb(((int) (((byte) (221)))), ((int) (((byte) (221)))), ((int) (((byte) (221)))));
            buttonBorderStyle10.Thinkness = 1;
            this.epRight.BorderBottom = buttonBorderStyle10;
            buttonBorderStyle11.BorderStyle = System.Drawing.Drawing2D.DashStyle.Solid;
            buttonBorderStyle11.Color = System.Drawing.Color.FromArgb(((int) (((byte) (221)))), ((int) (((byte) (221)))), ((int) (((byte) (221)))));
            buttonBorderStyle11.Thinkness = 1;
            this.epRight.BorderLeft = buttonBorderStyle11;
            buttonBorderStyle12.BorderStyle = System.Drawing.Drawing2D.DashStyle.Solid;
            buttonBorderStyle12.Color = System.Drawing.Color.FromArgb(((int) (((byte) (221)))), ((int) (((byte) (221)))), ((int) (((byte) (221)))));
            buttonBorderStyle12.Thinkness = 1;
            this.epRight.BorderRight = buttonBorderStyle12;
            buttonBorderStyle13.BorderStyle = System.Drawing.Drawing2D.DashStyle.Solid;
            buttonBorderStyle13.Color = System.Drawing.Color.FromArgb(((int) (((byte) (221)))), ((int) (((byte) (221)))), ((int) (((byte) (221)))));
            buttonBorderStyle13.Thinkness = 1;
            this.epRight.BorderTop = buttonBorderStyle13;
            this.epRight.Controls.Add(this.mtbRightEmail);
            this.epRight.Controls.Add(this.mtbRightPassword);
            this.epRight.Controls.Add(this.chkRightRememberMe);
            this.epRight.Controls.Add(this.elcRightLogin);
            this.epRight.Controls.Add(this.ebRightLogin);
            this.epRight.Controls.Add(this.lblRightError);
            this.epRight.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.epRight.Location = new System.Drawing.Point(414, 128);
            this.epRight.Name = "epRight";
            this.epRight.Size = new System.Drawing.Size(370, 195);
            this.epRight.TabIndex = 1;
            this.epRight.TabStop = false;
            // 
            // mtbRightEmail
            // 
            this.mtbRightEmail.BackColor = System.Drawing.Color.White;
            this.mtbRightEmail.BorderColor = System.Drawing.Color.FromArgb(((int) (((byte) (171)))), ((int) (((byte) (173)))), ((int) (((byte) (179)))));
            this.mtbRightEmail.Location = new System.Drawing.Point(15, 15);
            this.mtbRightEmail.Name = "mtbRightEmail";
            this.mtbRightEmail.SelectBorderColor = System.Drawing.Color.FromArgb(((int) (((byte) (86)))), ((int) (((byte) (157)))), ((int) (((byte) (229)))));
            this.mtbRightEmail.Size = new System.Drawing.Size(321, 25);
            this.mtbRightEmail.TabIndex = 0;
            this.mtbRightEmail.WatermakerText = "EMAIL";
            // 
            // mtbRightPassword
            // 
            this.mtbRightPassword.BackColor = System.Drawing.Color.White;
            this.mtbRightPassword.BorderColor = System.Drawing.Color.FromArgb(((int) (((byte) (171)))), ((int) (((byte) (173)))), ((int) (((byte) (179)))));
            this.mtbRightPassword.Location = new System.Drawing.Point(15, 47);
            this.mtbRightPassword.Name = "mtbRightPassword";
            this.mtbRightPassword.SelectBorderColor = System.Drawing.Color.FromArgb(((int) (((byte) (86)))), ((int) (((byte) (157)))), ((int) (((byte) (229)))));
            this.mtbRightPassword.Size = new System.Drawing.Size(321, 25);
            this.mtbRightPassword.TabIndex = 2;
            this.mtbRightPassword.WatermakerText = "PASSWORD";
            // 
            // chkRightRememberMe
            // 
            this.chkRightRememberMe.AutoSize = true;
            this.chkRightRememberMe.BackColor = System.Drawing.Color.White;
            this.chkRightRememberMe.Checked = true;
            this.chkRightRememberMe.CheckState = System.Windows.Forms.CheckState.Checked;
            this.chkRightRememberMe.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.chkRightRememberMe.Font = new System.Drawing.Font("Arial", 12.7F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
            this.chkRightRememberMe.ForeColor = System.Drawing.Color.FromArgb(((int) (((byte) (64)))), ((int) (((byte) (64)))), ((int) (((byte) (64)))));
            this.chkRightRememberMe.Location = new System.Drawing.Point(15, 82);
            this.chkRightRememberMe.Name = "chkRightRememberMe";
            this.chkRightRememberMe.Size = new System.Drawing.Size(109, 20);
            this.chkRightRememberMe.TabIndex = 4;
            this.chkRightRememberMe.Text = "Remember Me";
            this.chkRightRememberMe.UseVisualStyleBackColor = false;
            // 
            // elcRightLogin
            // 
            this.elcRightLogin.BackColor = System.Drawing.Color.White;
            this.elcRightLogin.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.elcRightLogin.Enabled = false;
            this.elcRightLogin.Location = new System.Drawing.Point(105, 115);
            this.elcRightLogin.Name = "elcRightLogin";
            this.elcRightLogin.Size = new System.Drawing.Size(32, 21);
            this.elcRightLogin.TabIndex = 6;
            this.elcRightLogin.TabStop = false;
            // 
            // ebRightLogin
            // 
            this.ebRightLogin.BackColor = System.Drawing.Color.White;
            this.ebRightLogin.Cursor = System.Windows.Forms.Cursors.Hand;
            this.ebRightLogin.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.ebRightLogin.Location = new System.Drawing.Point(14, 110);
            this.ebRightLogin.Name = "ebRightLogin";
            this.ebRightLogin.Size = new System.Drawing.Size(87, 30);
            this.ebRightLogin.TabIndex = 7;
            // 
            // lblRightError
            // 
            this.lblRightError.BackColor = System.Drawing.Color.White;
            this.lblRightError.Font = new System.Drawing.Font("Arial", 12.7F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
            this.lblRightError.ForeColor = System.Drawing.Color.Red;
            this.lblRightError.LineSpacing = 3;
            this.lblRightError.Location = new System.Drawing.Point(15, 148);
            this.lblRightError.Name = "lblRightError";
            this.lblRightError.Size = new System.Drawing.Size(250, 16);
            this.lblRightError.TabIndex = 8;
            this.lblRightError.TextIndent = 0;
            this.lblRightError.Visible = false;
            // 
            // lblTitle
            // 
            this.lblTitle.BackColor = System.Drawing.Color.White;
            this.lblTitle.Font = new System.Drawing.Font("Arial", 13F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
            this.lblTitle.ForeColor = System.Drawing.Color.FromArgb(((int) (((byte) (64)))), ((int) (((byte) (64)))), ((int) (((byte) (64)))));
            this.lblTitle.LineSpacing = 5;
            this.lblTitle.Location = new System.Drawing.Point(84, 11);
            this.lblTitle.Name = "lblTitle";
            this.lblTitle.Size = new System.Drawing.Size(682, 58);
            this.lblTitle.TabIndex = 0;
            this.lblTitle.Text = componentResourceManager1.GetString("lblTitle.Text");
            this.lblTitle.TextIndent = 0;
            // 
            // UserAccountForm
            // 
            this.AcceptButton = this.ebRightLogin;
            this.BackColor = System.Drawing.Color.White;
            this.ClientSize = new System.Drawing.Size(795, 419);
            this.Controls.Add(this.epLeftComplete);
            this.Controls.Add(this.lblLeftEmail);
            this.Controls.Add(this.lblRightEmail);
            this.Controls.Add(this.lblLeftCompany);
            this.Controls.Add(this.lkbRightForgetPassword);
            this.Controls.Add(this.epLeft);
            this.Controls.Add(this.lblRightPassword);
            this.Controls.Add(this.lblSignUp);
            this.Controls.Add(this.epRight);
            this.Controls.Add(this.lblLogin);
            this.Controls.Add(this.pIcon);
            this.Controls.Add(this.lblTitle);
            this.Controls.Add(this.gbSpliter);
            this.Controls.Add(this.pcbTop);
            this.Controls.Add(this.pcbRight);
            this.Font = new System.Drawing.Font("Arial", 16.9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.Icon = global::DalreNia.MapSuite.ProductCenter.Properties.Resources.MapSuite;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "UserAccountForm";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "DalreNia Account Center";
            ((System.ComponentModel.ISupportInitialize)(this.pcbRight)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pcbTop)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pIcon)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.epLeftComplete)).EndInit();
            this.epLeftComplete.ResumeLayout(false);
            this.epLeftComplete.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.epLeft)).EndInit();
            this.epLeft.ResumeLayout(false);
            this.epLeft.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.epRight)).EndInit();
            this.epRight.ResumeLayout(false);
            this.epRight.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }




        /// <summary>
        /// The link data is assigned on each click, just before it is read back through e.Link.
        /// This works because the label has a single link, whose data OpenLink then receives.
        /// </summary>
        private void LkbRightForgetPassword_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            lkbRightForgetPassword.Links[0].LinkData = "https://account.vendor.example/ResetPassword";
            GlobalSettings.Instance.OpenLink(e.Link.LinkData.ToString());
        }

        private void LkbLeftCompleteEmail_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            GlobalSettings.Instance.OpenLink("mailto:sales@vendor.example");
        }

        private void EbLeftCompleteHomepage_Click(object sender, EventArgs e)
        {
            GlobalSettings.Instance.OpenLink("http://www.vendor.example");
        }

        /// <summary>
        /// When either box is empty, only the log line is written and no error is shown. Both
        /// values are trimmed before sending, so leading or trailing spaces in a password are not
        /// sent.
        /// </summary>
        private void EbRightLogin_Click(object sender, EventArgs e)
        {
            Logger.Info("Start Manual Login");
            if (!string.IsNullOrEmpty(mtbRightEmail.ActualText) && !string.IsNullOrEmpty(mtbRightPassword.ActualText))
            {
                LoginAsync(mtbRightEmail.ActualText.Trim(), mtbRightPassword.ActualText.Trim());
            }
        }

        /// <summary>
        /// Disables both action buttons and turns on the loading circle, then starts
        /// LoginWithCredential through the delegate's BeginInvoke. The delegate and the manager
        /// travel in the state array, so OnLoginCompleted can call EndInvoke and, on success, save
        /// the account through the same manager.
        /// </summary>
        private void LoginAsync(string userName, string password)
        {
            Logger.Info("Connecting to Account Servive");
            ebRightLogin.Enabled = false;
            elcRightLogin.Enabled = true;
            ebLeftRegister.Enabled = false;
            LocalCredentailManager manager = new LocalCredentailManager(userName, password);
            Func<LoginValidation> func = new Func<LoginValidation>(manager.LoginWithCredential);
            func.BeginInvoke(OnLoginCompleted, new object[] { func, manager });
        }

        /// <summary>
        /// Runs as the BeginInvoke callback, off the UI thread. EndInvoke returns the login result
        /// and rethrows any exception the login call raised. The UI work is wrapped in an action
        /// and invoked on the UI thread when needed, because controls must be touched only from the
        /// thread that created them.
        /// </summary>
        private void OnLoginCompleted(IAsyncResult ar)
        {
            // Index 0 holds the delegate and index 1 holds the credential manager, in the order
            // LoginAsync built the array.
            object[] datas = ar.AsyncState as object[];
            Func<LoginValidation> func = datas[0] as Func<LoginValidation>;
            LoginValidation result = func.EndInvoke(ar);
            Action uiAction = new Action(() =>
            {
                if (result.Succeed)
                {
                    // The account is saved only when the login succeeded and Remember Me is still
                    // checked when the result arrives.
                    if (chkRightRememberMe.Checked)
                    {
                        (datas[1] as LocalCredentailManager).SaveTheAccount();
                    }
                    // On success the buttons stay disabled, because the dialog closes with OK.
                    this.DialogResult = DialogResult.OK;
                    this.Close();
                }
                else
                {
                    // On failure this path undoes every change LoginAsync made and shows the
                    // server's message under the log-in fields.
                    elcRightLogin.Enabled = false;
                    ebRightLogin.Enabled = true;
                    ebLeftRegister.Enabled = true;
                    lblRightError.Text = result.Message;
                    lblRightError.Visible = true;
                    // Posts false under the MainFormBusyIndicator key; this happens only on the
                    // failure path.
                    Messenger.Default.SendMessage<bool>("MainFormBusyIndicator", false);
                }
            });

            if (this.InvokeRequired)
            {
                this.Invoke(uiAction);
            }
            else
            {
                uiAction.Invoke();
            }

        }

        /// <summary>
        /// Fields are checked in form order, and only the first failure is shown before returning.
        /// Emptiness is tested on the untrimmed text, so a field holding only spaces passes. The
        /// password match compares trimmed values: "abc " and "abc" count as equal, matching the
        /// trimmed values that GetRegisterRequestContent sends.
        /// </summary>
        private void EbLeftRegister_Click(object sender, EventArgs e)
        {
            if (string.IsNullOrEmpty(mtbLeftFirstName.ActualText))
            {
                lblLeftError.Text = "First name is required.";
                lblLeftError.Visible = true;
                return;
            }
            if (string.IsNullOrEmpty(mtbLeftLastName.ActualText))
            {
                lblLeftError.Text = "Last name is required.";
                lblLeftError.Visible = true;
                return;
            }
            if (string.IsNullOrEmpty(mtbLeftEmail.ActualText))
            {
                lblLeftError.Text = "Email is required.";
                lblLeftError.Visible = true;
                return;
            }
            if (string.IsNullOrEmpty(mtbLeftPassword.ActualText))
            {
                lblLeftError.Text = "Password is required.";
                lblLeftError.Visible = true;
                return;
            }
            if (string.IsNullOrEmpty(mtbLeftConfirmPassword.ActualText))
            {
                lblLeftError.Text = "Confirm password is required.";
                lblLeftError.Visible = true;
                return;
            }
            if (string.IsNullOrEmpty(mtbLeftCompany.ActualText))
            {
                lblLeftError.Text = "Company is required.";
                lblLeftError.Visible = true;
                return;
            }
            if (!mtbLeftPassword.ActualText.Trim().Equals(mtbLeftConfirmPassword.ActualText.Trim()))
            {
                lblLeftError.Text = "Confirm password must be same with password.";
                lblLeftError.Visible = true;
                return;
            }

            RegisterAsync(GetRegisterRequestContent());
        }

        /// <summary>
        /// With true, it disables and hides every sign-up control and enables and shows the
        /// completion panel and its contact details; false reverses this. Each child and each inner
        /// TextBox is set one by one, not only the parent panel. The heading above the panel
        /// changes to match the state.
        /// </summary>
        private void ShowRegisterUI(bool successful)
        {
            // controls in Sign up region
            epLeft.Enabled = !successful;
            mtbLeftFirstName.Enabled = !successful;
            mtbLeftFirstName.TextBox.Enabled = !successful;
            lblLeftFirstName.Enabled = !successful;
            mtbLeftLastName.Enabled = !successful;
            mtbLeftLastName.TextBox.Enabled = !successful;
            lblLeftLastName.Enabled = !successful;
            mtbLeftEmail.Enabled = !successful;
            mtbLeftEmail.TextBox.Enabled = !successful;
            lblLeftEmail.Enabled = !successful;
            mtbLeftPassword.Enabled = !successful;
            mtbLeftPassword.TextBox.Enabled = !successful;
            lblLeftPassword.Enabled = !successful;
            mtbLeftConfirmPassword.Enabled = !successful;
            mtbLeftConfirmPassword.TextBox.Enabled = !successful;
            lblLeftConfirmPassword.Enabled = !successful;
            mtbLeftCompany.Enabled = !successful;
            mtbLeftCompany.TextBox.Enabled = !successful;
            lblLeftCompany.Enabled = !successful;
            chkLeftSubscribe.Enabled = !successful;
            lblLeftSubscribe.Enabled = !successful;
            ebLeftRegister.Enabled = !successful;
            elcLeftRegister.Enabled = !successful;
            lblLeftError.Enabled = !successful;
            epLeft.Visible = !successful;
            mtbLeftFirstName.Visible = !successful;
            mtbLeftFirstName.TextBox.Visible = !successful;
            lblLeftFirstName.Visible = !successful;
            mtbLeftLastName.Visible = !successful;
            mtbLeftLastName.TextBox.Visible = !successful;
            lblLeftLastName.Visible = !successful;
            mtbLeftEmail.Visible = !successful;
            mtbLeftEmail.TextBox.Visible = !successful;
            lblLeftEmail.Visible = !successful;
            mtbLeftPassword.Visible = !successful;
            mtbLeftPassword.TextBox.Visible = !successful;
            lblLeftPassword.Visible = !successful;
            mtbLeftConfirmPassword.Visible = !successful;
            mtbLeftConfirmPassword.TextBox.Visible = !successful;
            lblLeftConfirmPassword.Visible = !successful;
            mtbLeftCompany.Visible = !successful;
            mtbLeftCompany.TextBox.Visible = !successful;
            lblLeftCompany.Visible = !successful;
            chkLeftSubscribe.Visible = !successful;
            lblLeftSubscribe.Visible = !successful;
            ebLeftRegister.Visible = !successful;
            elcLeftRegister.Visible = !successful;
            lblLeftError.Visible = !successful;

            epLeftComplete.Enabled = successful;
            lblLeftCompleteDescription.Enabled = successful;
            lblLeftCompleteEmail.Enabled = successful;
            lkbLeftCompleteEmail.Enabled = successful;
            lblLeftCompletePhone.Enabled = successful;

            lblLeftCompletePhone2.Enabled = successful;
            ebLeftCompleteHomepage.Enabled = successful;

            epLeftComplete.Visible = successful;
            lblLeftCompleteDescription.Visible = successful;
            lblLeftCompleteEmail.Visible = successful;
            lkbLeftCompleteEmail.Visible = successful;
            lblLeftCompletePhone.Visible = successful;

            lblLeftCompletePhone2.Visible = successful;
            ebLeftCompleteHomepage.Visible = successful;

            if (successful)
            {
                lblSignUp.Text = "Activation required to complete registration";
            }
            else
            {
                lblSignUp.Text = "Create new DalreNia Account?";
            }
        }

        /// <summary>
        /// Disables both action buttons and starts the loading circle. The request and its parsing
        /// then run on a task, so the UI thread never waits on the network.
        /// </summary>
        private void RegisterAsync(string requestContent)
        {
            ebLeftRegister.Enabled = false;
            elcLeftRegister.Enabled = true;
            ebRightLogin.Enabled = false;

            // Always re-enables the buttons and stops the circle before showing the message. On
            // success ShowRegisterUI(true) runs first, and the message is empty in that case.
            Action<bool, string> UpdateUI = new Action<bool, string>((successful, message) =>
                {
                    ebLeftRegister.Enabled = true;
                    elcLeftRegister.Enabled = false;
                    ebRightLogin.Enabled = true;
                    if (successful)
                    {
                        ShowRegisterUI(true);
                    }
                    else
                    {
                        lblLeftError.ForeColor = Color.Red;
                    }
                    lblLeftError.Text = message;
                    lblLeftError.Visible = true;
                });

            // Runs on a thread-pool task. The result is passed back through Invoke when called off
            // the UI thread.
            Task.Factory.StartNew(() =>
                {
                    string responseContent = GetRegisterResponseContent(requestContent);
                    string message = ParseResponseContent(responseContent);
                    // An empty message is the only success signal. Every failure, including a
                    // network error, comes back as text to show.
                    bool successful = string.IsNullOrEmpty(message);

                    if (this.InvokeRequired)
                    {
                        this.Invoke(new Action(() => UpdateUI(successful, message)));
                    }
                    else
                    {
                        UpdateUI(successful, message);
                    }
                });

        }

        /// <summary>
        /// Builds an application/x-www-form-urlencoded body. Fixed lead-tracking fields come first,
        /// then the user's fields. Each user value is URL-encoded, so a character such as &amp; or
        /// = inside a value cannot split a pair. CookieID gets a new Guid on each call. Phone is
        /// always sent empty, and the newsletter flag is sent as the text true or false.
        /// </summary>
        private string GetRegisterRequestContent()
        {
            string firstName = mtbLeftFirstName.ActualText.Trim();
            string lastName = mtbLeftLastName.ActualText.Trim();
            string email = mtbLeftEmail.ActualText.Trim();
            string password = mtbLeftPassword.ActualText.Trim();
            string confirmPassword = mtbLeftConfirmPassword.ActualText.Trim();
            string company = mtbLeftCompany.ActualText.Trim();
            string phone = string.Empty;
            bool receiveNewsletter = chkLeftSubscribe.Checked;

            StringBuilder postContent = new StringBuilder();

            postContent.Append("FromProductCenter=True");
            postContent.Append("&ProductId=00000000-0000-0000-0000-000000000000");
            postContent.AppendFormat("&ProductName={0}", HttpUtility.UrlEncode("Map Suite"));
            postContent.Append("&ProductCssClass=");
            postContent.AppendFormat("&LeadGeneratedUrl={0}", HttpUtility.UrlEncode("http://wiki.vendor.example/wiki/"));
            postContent.AppendFormat("&LeadSource={0}", HttpUtility.UrlEncode("wiki.vendor.example"));
            postContent.Append("&AdCampaign=");
            postContent.Append("&AdGroup=");
            postContent.Append("&LeadAdId=");
            postContent.Append("&AdType=");
            postContent.Append("&LeadKeyword=");
            postContent.AppendFormat("&CookieID={0}", Guid.NewGuid());

            postContent.AppendFormat("&FirstName={0}", HttpUtility.UrlEncode(firstName));
            postContent.AppendFormat("&LastName={0}", HttpUtility.UrlEncode(lastName));

            postContent.AppendFormat("&Lead.EmailAddress={0}", HttpUtility.UrlEncode(email));
            postContent.AppendFormat("&Lead.Password={0}", HttpUtility.UrlEncode(password));
            postContent.AppendFormat("&Lead.ConfirmPassword={0}", HttpUtility.UrlEncode(confirmPassword));
            postContent.AppendFormat("&Lead.AccountName={0}", HttpUtility.UrlEncode(company));
            postContent.AppendFormat("&Lead.Phone={0}", HttpUtility.UrlEncode(phone));
            postContent.AppendFormat("&Lead.ReceiveNewsletter={0}", receiveNewsletter ? "true" : "false");

            return postContent.ToString();
        }

        /// <summary>
        /// Posts the body as UTF-8. ContentLength is the encoded byte count, not the string length;
        /// for example, "é" counts as two bytes. Any exception from creating, sending or reading,
        /// including an error HTTP status raised by GetResponse, yields an empty string, which
        /// ParseResponseContent turns into the network message. The response is disposed in finally
        /// whether or not reading succeeded.
        /// </summary>
        private string GetRegisterResponseContent(string requestContent)
        {
            string responseContent = string.Empty;
            HttpWebResponse response = null;
            try
            {
                byte[] bytePost = Encoding.UTF8.GetBytes(requestContent.ToString());
                HttpWebRequest request = WebRequest.Create("https://account.vendor.example/PostInstall/Register") as HttpWebRequest;

                request.Method = "POST";
                request.ContentType = "application/x-www-form-urlencoded";
                request.ContentLength = bytePost.Length;
                using (Stream streamPost = request.GetRequestStream())
                {
                    streamPost.Write(bytePost, 0, bytePost.Length);
                    streamPost.Close();
                }

                response = request.GetResponse() as HttpWebResponse;
                using (StreamReader reader = new StreamReader(response.GetResponseStream(), Encoding.UTF8))
                {
                    responseContent = reader.ReadToEnd();
                }

            }
            catch (Exception)
            {
                responseContent = string.Empty;
            }
            finally
            {
                if (response != null)
                {
                    response.Dispose();
                }
            }
            return responseContent;
        }

        /// <summary>
        /// Reads the server's HTML page instead of a structured reply. If the page title, compared
        /// in lower case, equals the sign-up form's own title, the server has shown the form again:
        /// the first span with the field-validation-error class holds the message, and its id names
        /// the field. Any other title counts as success and returns an empty string. Empty content,
        /// a missing title or an empty error span each give the network message.
        /// </summary>
        private string ParseResponseContent(string responseContent)
        {
            if (string.IsNullOrEmpty(responseContent))
            {
                return "Network anomaly."; ;
            }

            string title = GetTagsContent(responseContent, "<title").FirstOrDefault();
            if (string.IsNullOrEmpty(title))
            {
                return "Network anomaly."; ;
            }

            if (title.ToLowerInvariant().Equals("sign up for a free dalrenia account"))
            {
                // Both calls search with the same pattern, so the tag and its text belong to the
                // same first error span.
                string spanTag = GetTags(responseContent, "<span class=\"field-validation-error\"").FirstOrDefault();
                string tagContent = GetTagsContent(responseContent, "<span class=\"field-validation-error\"").FirstOrDefault();

                if (string.IsNullOrEmpty(tagContent))
                {
                    return "Network anomaly."; ;
                }

                // For example, an id of Lead_EmailAddress_validationMessage gives "Email is
                // incorrect. " followed by the server's text. An id not in this list returns the
                // server's text alone.
                string id = GetTagAttribute(spanTag, "id");
                if (id == "FirstName_validationMessage")
                {
                    return "First name is incorrect. " + tagContent;
                }
                else if (id == "LastName_validationMessage")
                {
                    return "Last name is incorrect. " + tagContent;
                }
                else if (id == "Lead_EmailAddress_validationMessage")
                {
                    return "Email is incorrect. " + tagContent;
                }
                else if (id == "Lead_Password_validationMessage")
                {
                    return "Password is incorrect. " + tagContent;
                }
                else if (id == "Lead_ConfirmPassword_validationMessage")
                {
                    return "Confirm password is incorrect. " + tagContent;
                }
                else if (id == "Lead_AccountName_validationMessage")
                {
                    return "Company is incorrect. " + tagContent;
                }
                else if (id == "Lead_Phone_validationMessage")
                {
                    return "Phone is incorrect. " + tagContent;
                }
                else
                {
                    return tagContent;
                }
            }
            else
            {
                return string.Empty;
            }
        }

        /// <summary>
        /// Collects the text between the end of each opening tag that starts with the pattern and
        /// the next "&lt;". For "&lt;title&gt;Home&lt;/title&gt;" and "&lt;title": the match is at
        /// 0, "&gt;" is at 6, and the next "&lt;" is at 11, so Substring(7, 4) gives "Home". Nested
        /// markup cuts the text at the first inner tag. The loop ends when any of the three
        /// searches fails, so an unfinished last tag is dropped.
        /// </summary>
        private List<string> GetTagsContent(string entireContent, string startWithTagPattern)
        {
            List<string> tags = new List<string>();
            int from = 0;
            int to = 0;
            while (from != -1)
            {
                from = entireContent.IndexOf(startWithTagPattern, from);
                if (from == -1)
                {
                    break;
                }

                to = entireContent.IndexOf(">", from);
                if (to == -1)
                {
                    break;
                }

                from = to + 1;
                to = entireContent.IndexOf("<", from);
                if (to == -1)
                {
                    break;
                }

                string tagContent = entireContent.Substring(from, to - from);
                tags.Add(tagContent);

                // The next search resumes after the "<" that ended this text.
                from = to + 1;
            }
            return tags;
        }

        /// <summary>
        /// Returns each whole opening tag, from the pattern through its "&gt;". The length to -
        /// from + 1 keeps the closing "&gt;", so attribute values inside the tag stay available to
        /// GetTagAttribute.
        /// </summary>
        private List<string> GetTags(string entireContent, string startWithTagPattern)
        {
            List<string> tags = new List<string>();
            int from = 0;
            int to = 0;
            while (from != -1)
            {
                from = entireContent.IndexOf(startWithTagPattern, from);
                if (from == -1)
                {
                    break;
                }

                to = entireContent.IndexOf(">", from);
                if (to == -1)
                {
                    break;
                }

                string tag = entireContent.Substring(from, to - from + 1);
                tags.Add(tag);

                from = to + 1;
            }
            return tags;
        }

        /// <summary>
        /// Finds the name followed by =" and returns the text up to the next quote. For "&lt;span
        /// id="Ab"&gt;" and "id": the match is at 6, adding 4 (the length of id=", the only name
        /// passed here) gives 10, the next quote is at 12, so the result is "Ab". It returns empty
        /// when the attribute is missing, runs past the end, or has no closing quote.
        /// </summary>
        private string GetTagAttribute(string tag, string attrName)
        {
            int valuefrom = tag.IndexOf(attrName + "=\"");
            if (valuefrom == -1)
            {
                return string.Empty;
            }

            valuefrom = valuefrom + 4;
            if (valuefrom >= tag.Length)
            {
                return string.Empty;
            }

            int valueTo = tag.IndexOf("\"", valuefrom);
            if (valueTo == -1)
            {
                return string.Empty;
            }

            return tag.Substring(valuefrom, valueTo - valuefrom);

        }
    }
}
