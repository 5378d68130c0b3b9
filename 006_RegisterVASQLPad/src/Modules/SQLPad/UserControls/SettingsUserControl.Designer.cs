namespace RegisterVASQLPad.Modules.SQLPad.UserControls
{
    partial class SettingsUserControl
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.SettingsBS = new System.Windows.Forms.BindingSource(this.components);
            ((System.ComponentModel.ISupportInitialize)(this.SettingsBS)).BeginInit();
            this.SuspendLayout();
            // 
            // SettingsUserControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.Control;
            this.Name = "SettingsUserControl";
            this.Size = new System.Drawing.Size(374, 237);
            this.Load += new System.EventHandler(this.SettingsUserControl_Load);
            ((System.ComponentModel.ISupportInitialize)(this.SettingsBS)).EndInit();
            this.ResumeLayout(false);
        }

        private System.Windows.Forms.BindingSource SettingsBS;
    }
}
