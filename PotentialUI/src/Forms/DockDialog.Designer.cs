namespace Potential_UI.Forms
{
    partial class DockDialog
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.Button DockTopBttn;
        private System.Windows.Forms.Button DockBottomBttn;
        private System.Windows.Forms.Button DockLeftBttn;
        private System.Windows.Forms.Button DockRightBttn;
        private System.Windows.Forms.Button DockNoneBttn;
        private System.Windows.Forms.Button CancelBttn;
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
            this.DockTopBttn = new System.Windows.Forms.Button();
            this.DockBottomBttn = new System.Windows.Forms.Button();
            this.DockLeftBttn = new System.Windows.Forms.Button();
            this.DockRightBttn = new System.Windows.Forms.Button();
            this.DockNoneBttn = new System.Windows.Forms.Button();
            this.CancelBttn = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // DockTopBttn
            // 
            this.DockTopBttn.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.DockTopBttn.Dock = System.Windows.Forms.DockStyle.Top;
            this.DockTopBttn.Location = new System.Drawing.Point(0, 0);
            this.DockTopBttn.Name = "DockTopBttn";
            this.DockTopBttn.Size = new System.Drawing.Size(168, 25);
            this.DockTopBttn.TabIndex = 0;
            this.DockTopBttn.Text = "^";
            this.DockTopBttn.UseVisualStyleBackColor = true;
            this.DockTopBttn.Click += new System.EventHandler(this.DockTopBttn_Click);
            // 
            // DockBottomBttn
            // 
            this.DockBottomBttn.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.DockBottomBttn.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.DockBottomBttn.Location = new System.Drawing.Point(0, 107);
            this.DockBottomBttn.Name = "DockBottomBttn";
            this.DockBottomBttn.Size = new System.Drawing.Size(168, 25);
            this.DockBottomBttn.TabIndex = 1;
            this.DockBottomBttn.Text = "v";
            this.DockBottomBttn.UseVisualStyleBackColor = true;
            this.DockBottomBttn.Click += new System.EventHandler(this.DockBottomBttn_Click);
            // 
            // DockLeftBttn
            // 
            this.DockLeftBttn.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.DockLeftBttn.Dock = System.Windows.Forms.DockStyle.Left;
            this.DockLeftBttn.Location = new System.Drawing.Point(0, 25);
            this.DockLeftBttn.Name = "DockLeftBttn";
            this.DockLeftBttn.Size = new System.Drawing.Size(25, 82);
            this.DockLeftBttn.TabIndex = 1;
            this.DockLeftBttn.Text = "<";
            this.DockLeftBttn.UseVisualStyleBackColor = true;
            this.DockLeftBttn.Click += new System.EventHandler(this.DockLeftBttn_Click);
            // 
            // DockRightBttn
            // 
            this.DockRightBttn.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.DockRightBttn.Dock = System.Windows.Forms.DockStyle.Right;
            this.DockRightBttn.Location = new System.Drawing.Point(143, 25);
            this.DockRightBttn.Name = "DockRightBttn";
            this.DockRightBttn.Size = new System.Drawing.Size(25, 82);
            this.DockRightBttn.TabIndex = 1;
            this.DockRightBttn.Text = ">";
            this.DockRightBttn.UseVisualStyleBackColor = true;
            this.DockRightBttn.Click += new System.EventHandler(this.DockRightBttn_Click);
            // 
            // DockNoneBttn
            // 
            this.DockNoneBttn.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.DockNoneBttn.Dock = System.Windows.Forms.DockStyle.Fill;
            this.DockNoneBttn.Location = new System.Drawing.Point(25, 25);
            this.DockNoneBttn.Name = "DockNoneBttn";
            this.DockNoneBttn.Size = new System.Drawing.Size(118, 82);
            this.DockNoneBttn.TabIndex = 2;
            this.DockNoneBttn.Text = "None";
            this.DockNoneBttn.UseVisualStyleBackColor = true;
            this.DockNoneBttn.Click += new System.EventHandler(this.DockNoneBttn_Click);
            // 
            // CancelBttn
            // 
            this.CancelBttn.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.CancelBttn.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.CancelBttn.Location = new System.Drawing.Point(0, 132);
            this.CancelBttn.Name = "CancelBttn";
            this.CancelBttn.Size = new System.Drawing.Size(168, 21);
            this.CancelBttn.TabIndex = 3;
            this.CancelBttn.Text = "Close";
            this.CancelBttn.UseVisualStyleBackColor = true;
            // 
            // DockDialog
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(168, 153);
            this.ControlBox = false;
            this.Controls.Add(this.DockNoneBttn);
            this.Controls.Add(this.DockRightBttn);
            this.Controls.Add(this.DockLeftBttn);
            this.Controls.Add(this.DockBottomBttn);
            this.Controls.Add(this.DockTopBttn);
            this.Controls.Add(this.CancelBttn);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            this.Name = "DockDialog";
            this.ShowInTaskbar = false;
            this.ResumeLayout(false);

        }

        #endregion
    }
}
