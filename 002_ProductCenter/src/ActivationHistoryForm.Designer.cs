namespace DalreNia.MapSuite.ProductCenter
{
    partial class ActivationHistoryForm
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle2 = new System.Windows.Forms.DataGridViewCellStyle();
            this.lbLicenseName = new System.Windows.Forms.Label();
            this.lbLicense = new System.Windows.Forms.Label();
            this.txtKey = new System.Windows.Forms.TextBox();
            this.lbLicenses = new System.Windows.Forms.Label();
            this.lbProductName = new System.Windows.Forms.Label();
            this.lbProdunct = new System.Windows.Forms.Label();
            this.dataGridViewHistory = new System.Windows.Forms.DataGridView();
            this.Date = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Action = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Version = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.user = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.lbHistory = new System.Windows.Forms.Label();
            this.btnOK = new System.Windows.Forms.Button();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridViewHistory)).BeginInit();
            this.SuspendLayout();
            // 
            // lbLicenseName
            // 
            this.lbLicenseName.AutoSize = true;
            this.lbLicenseName.Font = new System.Drawing.Font("Arial", 10F);
            this.lbLicenseName.ForeColor = System.Drawing.Color.FromArgb(51, 51, 51);
            this.lbLicenseName.Location = new System.Drawing.Point(91, 69);
            this.lbLicenseName.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.lbLicenseName.Name = "lbLicenseName";
            this.lbLicenseName.Size = new System.Drawing.Size(16, 16);
            this.lbLicenseName.TabIndex = 11;
            this.lbLicenseName.Text = "1";
            // 
            // lbLicense
            // 
            this.lbLicense.AutoSize = true;
            this.lbLicense.Font = new System.Drawing.Font("Arial", 10F);
            this.lbLicense.ForeColor = System.Drawing.Color.FromArgb(51, 51, 51);
            this.lbLicense.Location = new System.Drawing.Point(5, 69);
            this.lbLicense.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.lbLicense.Name = "lbLicense";
            this.lbLicense.Size = new System.Drawing.Size(68, 16);
            this.lbLicense.TabIndex = 10;
            this.lbLicense.Text = "Licenses:";
            // 
            // txtKey
            // 
            this.txtKey.BackColor = System.Drawing.Color.White;
            this.txtKey.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.txtKey.Enabled = false;
            this.txtKey.Font = new System.Drawing.Font("Arial", 10F);
            this.txtKey.ForeColor = System.Drawing.Color.FromArgb(51, 51, 51);
            this.txtKey.Location = new System.Drawing.Point(93, 34);
            this.txtKey.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.txtKey.Name = "txtKey";
            this.txtKey.ReadOnly = true;
            this.txtKey.Size = new System.Drawing.Size(441, 23);
            this.txtKey.TabIndex = 9;
            this.txtKey.Text = "000-000-0000000-0000000";
            // 
            // lbLicenses
            // 
            this.lbLicenses.AutoSize = true;
            this.lbLicenses.Font = new System.Drawing.Font("Arial", 10F);
            this.lbLicenses.ForeColor = System.Drawing.Color.FromArgb(51, 51, 51);
            this.lbLicenses.Location = new System.Drawing.Point(5, 34);
            this.lbLicenses.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.lbLicenses.Name = "lbLicenses";
            this.lbLicenses.Size = new System.Drawing.Size(76, 16);
            this.lbLicenses.TabIndex = 8;
            this.lbLicenses.Text = "Serial Key:";
            // 
            // lbProductName
            // 
            this.lbProductName.AutoSize = true;
            this.lbProductName.Font = new System.Drawing.Font("Arial", 10F);
            this.lbProductName.ForeColor = System.Drawing.Color.FromArgb(51, 51, 51);
            this.lbProductName.Location = new System.Drawing.Point(91, 9);
            this.lbProductName.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.lbProductName.Name = "lbProductName";
            this.lbProductName.Size = new System.Drawing.Size(127, 16);
            this.lbProductName.TabIndex = 7;
            this.lbProductName.Text = "Map Suite Desktop";
            // 
            // lbProdunct
            // 
            this.lbProdunct.AutoSize = true;
            this.lbProdunct.Font = new System.Drawing.Font("Arial", 10F);
            this.lbProdunct.ForeColor = System.Drawing.Color.FromArgb(51, 51, 51);
            this.lbProdunct.Location = new System.Drawing.Point(5, 9);
            this.lbProdunct.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.lbProdunct.Name = "lbProdunct";
            this.lbProdunct.Size = new System.Drawing.Size(61, 16);
            this.lbProdunct.TabIndex = 6;
            this.lbProdunct.Text = "Product:";

            // 
            // dataGridViewHistory
            // 
            this.dataGridViewHistory.AllowUserToAddRows = false;
            this.dataGridViewHistory.AllowUserToDeleteRows = false;
            this.dataGridViewHistory.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.Fill;
            this.dataGridViewHistory.BackgroundColor = System.Drawing.Color.White;
            dataGridViewCellStyle1.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle1.BackColor = System.Drawing.Color.FromArgb(247, 248, 250);
            dataGridViewCellStyle1.Font = new System.Drawing.Font("Arial", 10F);
            dataGridViewCellStyle1.ForeColor = System.Drawing.Color.FromArgb(51, 51, 51);
            dataGridViewCellStyle1.SelectionBackColor = System.Drawing.Color.FromArgb(223, 240, 248);
            dataGridViewCellStyle1.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle1.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.dataGridViewHistory.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle1;
            this.dataGridViewHistory.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dataGridViewHistory.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.Date,
            this.Action,
            this.Version,
            this.user});
            dataGridViewCellStyle2.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle2.BackColor = System.Drawing.SystemColors.Window;
            dataGridViewCellStyle2.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
            dataGridViewCellStyle2.ForeColor = System.Drawing.Color.FromArgb(51, 51, 51);
            dataGridViewCellStyle2.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle2.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle2.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
            this.dataGridViewHistory.DefaultCellStyle = dataGridViewCellStyle2;
            this.dataGridViewHistory.EnableHeadersVisualStyles = false;
            this.dataGridViewHistory.Font = new System.Drawing.Font("Arial", 10F);
            this.dataGridViewHistory.GridColor = System.Drawing.SystemColors.ControlLight;
            this.dataGridViewHistory.Location = new System.Drawing.Point(8, 134);
            this.dataGridViewHistory.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.dataGridViewHistory.Name = "dataGridViewHistory";
            this.dataGridViewHistory.ReadOnly = true;
            this.dataGridViewHistory.RowHeadersVisible = false;
            this.dataGridViewHistory.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.dataGridViewHistory.ShowEditingIcon = false;
            this.dataGridViewHistory.Size = new System.Drawing.Size(527, 199);
            this.dataGridViewHistory.TabIndex = 13;
            // 
            // Date
            // 
            this.Date.DataPropertyName = "Date";
            this.Date.DividerWidth = 1;
            this.Date.FillWeight = 143.0954F;
            this.Date.HeaderText = "Date";
            this.Date.Name = "Date";
            this.Date.ReadOnly = true;
            // 
            // Action
            // 
            this.Action.DataPropertyName = "Action";
            this.Action.DividerWidth = 1;
            this.Action.FillWeight = 77.15736F;
            this.Action.HeaderText = "Action";
            this.Action.Name = "Action";
            this.Action.ReadOnly = true;
            // 
            // Version
            // 
            this.Version.DataPropertyName = "Version";
            this.Version.DividerWidth = 1;
            this.Version.FillWeight = 59.64934F;
            this.Version.HeaderText = "Version";
            this.Version.Name = "Version";
            this.Version.ReadOnly = true;
            // 
            // user
            // 
            this.user.DataPropertyName = "User Name";
            this.user.DividerWidth = 1;
            this.user.FillWeight = 120.0979F;
            this.user.HeaderText = "UserName";
            this.user.Name = "user";
            this.user.ReadOnly = true;
            // 
            // lbHistory
            // 
            this.lbHistory.AutoSize = true;
            this.lbHistory.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lbHistory.ForeColor = System.Drawing.Color.FromArgb(51, 51, 51);
            this.lbHistory.Location = new System.Drawing.Point(5, 111);
            this.lbHistory.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.lbHistory.Name = "lbHistory";
            this.lbHistory.Size = new System.Drawing.Size(175, 16);
            this.lbHistory.TabIndex = 12;
            this.lbHistory.Text = "Product Activation History:";
            // 
            // btnOK
            // 
            this.btnOK.AutoSize = true;
            this.btnOK.Cursor = System.Windows.Forms.Cursors.Hand;
            this.btnOK.BackColor = System.Drawing.ColorTranslator.FromHtml("#00a5cd");
            this.btnOK.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnOK.FlatAppearance.BorderSize = 0;
            this.btnOK.FlatAppearance.BorderColor = System.Drawing.Color.Gray;
            this.btnOK.FlatAppearance.MouseDownBackColor = System.Drawing.ColorTranslator.FromHtml("#028FCC");
            this.btnOK.FlatAppearance.MouseOverBackColor = System.Drawing.ColorTranslator.FromHtml("#028FCC");
            this.btnOK.Font = MsFonts.Font9Bold;
            this.btnOK.ForeColor = System.Drawing.Color.White;
            this.btnOK.Location = new System.Drawing.Point(454, 348);
            this.btnOK.Size = new System.Drawing.Size(80, 25);
            this.btnOK.AutoSize = false;
            this.btnOK.Text = "Ok";
            this.btnOK.TabIndex = 3;
            this.btnOK.UseVisualStyleBackColor = false;
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // ActivationHistoryForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 14F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.White;
            this.ClientSize = new System.Drawing.Size(544, 380);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.dataGridViewHistory);
            this.Controls.Add(this.lbHistory);
            this.Controls.Add(this.lbLicenseName);
            this.Controls.Add(this.lbLicense);
            this.Controls.Add(this.txtKey);
            this.Controls.Add(this.lbLicenses);
            this.Controls.Add(this.lbProductName);
            this.Controls.Add(this.lbProdunct);
            this.Font = new System.Drawing.Font("Arial", 8.25F);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.Icon = global::DalreNia.MapSuite.ProductCenter.Properties.Resources.MapSuite;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "ActivationHistoryForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Activation History";
            this.Load += new System.EventHandler(this.ActivationHistoryForm_Load);
            this.Shown += new System.EventHandler(this.ActivationHistoryForm_Shown);
            ((System.ComponentModel.ISupportInitialize)(this.dataGridViewHistory)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Label lbLicenseName;
        private System.Windows.Forms.Label lbLicense;
        private System.Windows.Forms.TextBox txtKey;
        private System.Windows.Forms.Label lbLicenses;
        private System.Windows.Forms.Label lbProductName;
        private System.Windows.Forms.Label lbProdunct;
        private System.Windows.Forms.Button btnOK;
        private System.Windows.Forms.DataGridView dataGridViewHistory;
        private System.Windows.Forms.Label lbHistory;
        private System.Windows.Forms.DataGridViewTextBoxColumn Date;
        private System.Windows.Forms.DataGridViewTextBoxColumn Action;
        private System.Windows.Forms.DataGridViewTextBoxColumn Version;
        private System.Windows.Forms.DataGridViewTextBoxColumn user;
    }
}
