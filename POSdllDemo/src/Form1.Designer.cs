namespace POSdllDemo
{
    partial class Form1
    {
        /// <summary>
        /// Erforderliche Designervariable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Verwendete Ressourcen bereinigen.
        /// </summary>
        /// <param name="disposing">True, wenn verwaltete Ressourcen gelöscht werden sollen; andernfalls False.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Vom Windows Form-Designer generierter Code

        /// <summary>
        /// Erforderliche Methode für die Designerunterstützung.
        /// Der Inhalt der Methode darf nicht mit dem Code-Editor geändert werden.
        /// </summary>
        private void InitializeComponent()
        {
            this.buttonFind = new System.Windows.Forms.Button();
            this.comboBoxUsb = new System.Windows.Forms.ComboBox();
            this.buttonOpenUsb = new System.Windows.Forms.Button();
            this.buttonCloseUsb = new System.Windows.Forms.Button();
            this.textBoxLpt = new System.Windows.Forms.TextBox();
            this.buttonOpenLpt = new System.Windows.Forms.Button();
            this.buttonCloseLpt = new System.Windows.Forms.Button();
            this.textBoxData = new System.Windows.Forms.TextBox();
            this.buttonSendUsb = new System.Windows.Forms.Button();
            this.buttonSendLpt = new System.Windows.Forms.Button();
            this.textBoxReceived = new System.Windows.Forms.TextBox();
            this.labelStatus = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // buttonFind
            // 
            this.buttonFind.Location = new System.Drawing.Point(12, 12);
            this.buttonFind.Name = "buttonFind";
            this.buttonFind.Size = new System.Drawing.Size(100, 23);
            this.buttonFind.Text = "Find USB";
            this.buttonFind.UseVisualStyleBackColor = true;
            this.buttonFind.Click += new System.EventHandler(this.buttonFind_Click);
            // 
            // comboBoxUsb
            // 
            this.comboBoxUsb.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxUsb.Location = new System.Drawing.Point(118, 13);
            this.comboBoxUsb.Name = "comboBoxUsb";
            this.comboBoxUsb.Size = new System.Drawing.Size(500, 21);
            // 
            // buttonOpenUsb
            // 
            this.buttonOpenUsb.Location = new System.Drawing.Point(12, 41);
            this.buttonOpenUsb.Name = "buttonOpenUsb";
            this.buttonOpenUsb.Size = new System.Drawing.Size(100, 23);
            this.buttonOpenUsb.Text = "Open USB";
            this.buttonOpenUsb.UseVisualStyleBackColor = true;
            this.buttonOpenUsb.Click += new System.EventHandler(this.buttonOpenUsb_Click);
            // 
            // buttonCloseUsb
            // 
            this.buttonCloseUsb.Location = new System.Drawing.Point(118, 41);
            this.buttonCloseUsb.Name = "buttonCloseUsb";
            this.buttonCloseUsb.Size = new System.Drawing.Size(100, 23);
            this.buttonCloseUsb.Text = "Close USB";
            this.buttonCloseUsb.UseVisualStyleBackColor = true;
            this.buttonCloseUsb.Click += new System.EventHandler(this.buttonCloseUsb_Click);
            // 
            // textBoxLpt
            // 
            this.textBoxLpt.Location = new System.Drawing.Point(12, 72);
            this.textBoxLpt.Name = "textBoxLpt";
            this.textBoxLpt.Size = new System.Drawing.Size(100, 20);
            this.textBoxLpt.Text = "LPT1";
            // 
            // buttonOpenLpt
            // 
            this.buttonOpenLpt.Location = new System.Drawing.Point(118, 70);
            this.buttonOpenLpt.Name = "buttonOpenLpt";
            this.buttonOpenLpt.Size = new System.Drawing.Size(100, 23);
            this.buttonOpenLpt.Text = "Open LPT";
            this.buttonOpenLpt.UseVisualStyleBackColor = true;
            this.buttonOpenLpt.Click += new System.EventHandler(this.buttonOpenLpt_Click);
            // 
            // buttonCloseLpt
            // 
            this.buttonCloseLpt.Location = new System.Drawing.Point(224, 70);
            this.buttonCloseLpt.Name = "buttonCloseLpt";
            this.buttonCloseLpt.Size = new System.Drawing.Size(100, 23);
            this.buttonCloseLpt.Text = "Close LPT";
            this.buttonCloseLpt.UseVisualStyleBackColor = true;
            this.buttonCloseLpt.Click += new System.EventHandler(this.buttonCloseLpt_Click);
            // 
            // textBoxData
            // 
            this.textBoxData.Location = new System.Drawing.Point(12, 101);
            this.textBoxData.Name = "textBoxData";
            this.textBoxData.Size = new System.Drawing.Size(394, 20);
            // 
            // buttonSendUsb
            // 
            this.buttonSendUsb.Location = new System.Drawing.Point(412, 99);
            this.buttonSendUsb.Name = "buttonSendUsb";
            this.buttonSendUsb.Size = new System.Drawing.Size(100, 23);
            this.buttonSendUsb.Text = "Send to USB";
            this.buttonSendUsb.UseVisualStyleBackColor = true;
            this.buttonSendUsb.Click += new System.EventHandler(this.buttonSendUsb_Click);
            // 
            // buttonSendLpt
            // 
            this.buttonSendLpt.Location = new System.Drawing.Point(518, 99);
            this.buttonSendLpt.Name = "buttonSendLpt";
            this.buttonSendLpt.Size = new System.Drawing.Size(100, 23);
            this.buttonSendLpt.Text = "Send to LPT";
            this.buttonSendLpt.UseVisualStyleBackColor = true;
            this.buttonSendLpt.Click += new System.EventHandler(this.buttonSendLpt_Click);
            // 
            // textBoxReceived
            // 
            this.textBoxReceived.Location = new System.Drawing.Point(12, 128);
            this.textBoxReceived.Multiline = true;
            this.textBoxReceived.Name = "textBoxReceived";
            this.textBoxReceived.ReadOnly = true;
            this.textBoxReceived.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.textBoxReceived.Size = new System.Drawing.Size(606, 200);
            // 
            // labelStatus
            // 
            this.labelStatus.AutoSize = true;
            this.labelStatus.Location = new System.Drawing.Point(12, 336);
            this.labelStatus.Name = "labelStatus";
            // 
            // Form1
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(630, 358);
            this.Controls.Add(this.labelStatus);
            this.Controls.Add(this.textBoxReceived);
            this.Controls.Add(this.buttonSendLpt);
            this.Controls.Add(this.buttonSendUsb);
            this.Controls.Add(this.textBoxData);
            this.Controls.Add(this.buttonCloseLpt);
            this.Controls.Add(this.buttonOpenLpt);
            this.Controls.Add(this.textBoxLpt);
            this.Controls.Add(this.buttonCloseUsb);
            this.Controls.Add(this.buttonOpenUsb);
            this.Controls.Add(this.comboBoxUsb);
            this.Controls.Add(this.buttonFind);
            this.Name = "Form1";
            this.Text = "POS dll Demo";
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.Form1_FormClosed);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Button buttonFind;
        private System.Windows.Forms.ComboBox comboBoxUsb;
        private System.Windows.Forms.Button buttonOpenUsb;
        private System.Windows.Forms.Button buttonCloseUsb;
        private System.Windows.Forms.TextBox textBoxLpt;
        private System.Windows.Forms.Button buttonOpenLpt;
        private System.Windows.Forms.Button buttonCloseLpt;
        private System.Windows.Forms.TextBox textBoxData;
        private System.Windows.Forms.Button buttonSendUsb;
        private System.Windows.Forms.Button buttonSendLpt;
        private System.Windows.Forms.TextBox textBoxReceived;
        private System.Windows.Forms.Label labelStatus;
    }
}
