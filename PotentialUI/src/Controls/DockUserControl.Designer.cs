namespace Potential_UI.Controls
{
	partial class DockUserControl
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

		#region Component Designer generated code

		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            this.DockNoneBttn = new System.Windows.Forms.Button();
            this.DockRightBttn = new System.Windows.Forms.Button();
            this.DockLeftBttn = new System.Windows.Forms.Button();
            this.DockBottomBttn = new System.Windows.Forms.Button();
            this.DockTopBttn = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // DockNoneBttn
            // 
            this.DockNoneBttn.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.DockNoneBttn.Dock = System.Windows.Forms.DockStyle.Fill;
            this.DockNoneBttn.Location = new System.Drawing.Point(25, 25);
            this.DockNoneBttn.Name = "DockNoneBttn";
            this.DockNoneBttn.Size = new System.Drawing.Size(120, 105);
            this.DockNoneBttn.TabIndex = 8;
            this.DockNoneBttn.Text = "None";
            this.DockNoneBttn.UseVisualStyleBackColor = true;
            this.DockNoneBttn.Click += new System.EventHandler(this.DockNoneBttn_Click);
            // 
            // DockRightBttn
            // 
            this.DockRightBttn.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.DockRightBttn.Dock = System.Windows.Forms.DockStyle.Right;
            this.DockRightBttn.Location = new System.Drawing.Point(145, 25);
            this.DockRightBttn.Name = "DockRightBttn";
            this.DockRightBttn.Size = new System.Drawing.Size(25, 105);
            this.DockRightBttn.TabIndex = 7;
            this.DockRightBttn.Text = ">";
            this.DockRightBttn.UseVisualStyleBackColor = true;
            this.DockRightBttn.Click += new System.EventHandler(this.DockRightBttn_Click);
            // 
            // DockLeftBttn
            // 
            this.DockLeftBttn.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.DockLeftBttn.Dock = System.Windows.Forms.DockStyle.Left;
            this.DockLeftBttn.Location = new System.Drawing.Point(0, 25);
            this.DockLeftBttn.Name = "DockLeftBttn";
            this.DockLeftBttn.Size = new System.Drawing.Size(25, 105);
            this.DockLeftBttn.TabIndex = 6;
            this.DockLeftBttn.Text = "<";
            this.DockLeftBttn.UseVisualStyleBackColor = true;
            this.DockLeftBttn.Click += new System.EventHandler(this.DockLeftBttn_Click);
            // 
            // DockBottomBttn
            // 
            this.DockBottomBttn.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.DockBottomBttn.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.DockBottomBttn.Location = new System.Drawing.Point(0, 130);
            this.DockBottomBttn.Name = "DockBottomBttn";
            this.DockBottomBttn.Size = new System.Drawing.Size(170, 25);
            this.DockBottomBttn.TabIndex = 5;
            this.DockBottomBttn.Text = "v";
            this.DockBottomBttn.UseVisualStyleBackColor = true;
            this.DockBottomBttn.Click += new System.EventHandler(this.DockBottomBttn_Click);
            // 
            // DockTopBttn
            // 
            this.DockTopBttn.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.DockTopBttn.Dock = System.Windows.Forms.DockStyle.Top;
            this.DockTopBttn.Location = new System.Drawing.Point(0, 0);
            this.DockTopBttn.Name = "DockTopBttn";
            this.DockTopBttn.Size = new System.Drawing.Size(170, 25);
            this.DockTopBttn.TabIndex = 4;
            this.DockTopBttn.Text = "^";
            this.DockTopBttn.UseVisualStyleBackColor = true;
            this.DockTopBttn.Click += new System.EventHandler(this.DockTopBttn_Click);
            // 
            // DockUserControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.DockNoneBttn);
            this.Controls.Add(this.DockRightBttn);
            this.Controls.Add(this.DockLeftBttn);
            this.Controls.Add(this.DockBottomBttn);
            this.Controls.Add(this.DockTopBttn);
            this.Name = "DockUserControl";
            this.Size = new System.Drawing.Size(170, 155);
            this.ResumeLayout(false);
		}

		#endregion

		private System.Windows.Forms.Button DockNoneBttn;
		private System.Windows.Forms.Button DockRightBttn;
		private System.Windows.Forms.Button DockLeftBttn;
		private System.Windows.Forms.Button DockBottomBttn;
		private System.Windows.Forms.Button DockTopBttn;
	}
}
