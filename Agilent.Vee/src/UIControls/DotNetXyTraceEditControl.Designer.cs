namespace Agilent.Vee.UIControls
{
    partial class DotNetXyTraceEditControl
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DotNetXyTraceEditControl));
            this.m_lblName = new System.Windows.Forms.Label();
            this.m_lblScale = new System.Windows.Forms.Label();
            this.m_lblColor = new System.Windows.Forms.Label();
            this.m_lblLineType = new System.Windows.Forms.Label();
            this.m_lblPointType = new System.Windows.Forms.Label();
            this.m_name = new System.Windows.Forms.TextBox();
            this.SuspendLayout();
            // 
            // m_lblName
            // 
            resources.ApplyResources(this.m_lblName, "m_lblName");
            this.m_lblName.Name = "m_lblName";
            // 
            // m_lblScale
            // 
            resources.ApplyResources(this.m_lblScale, "m_lblScale");
            this.m_lblScale.Name = "m_lblScale";
            // 
            // m_lblColor
            // 
            resources.ApplyResources(this.m_lblColor, "m_lblColor");
            this.m_lblColor.Name = "m_lblColor";
            // 
            // m_lblLineType
            // 
            resources.ApplyResources(this.m_lblLineType, "m_lblLineType");
            this.m_lblLineType.Name = "m_lblLineType";
            // 
            // m_lblPointType
            // 
            resources.ApplyResources(this.m_lblPointType, "m_lblPointType");
            this.m_lblPointType.Name = "m_lblPointType";
            // 
            // m_name
            // 
            resources.ApplyResources(this.m_name, "m_name");
            this.m_name.Name = "m_name";
            // 
            // DotNetXyTraceEditControl
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.m_name);
            this.Controls.Add(this.m_lblPointType);
            this.Controls.Add(this.m_lblLineType);
            this.Controls.Add(this.m_lblColor);
            this.Controls.Add(this.m_lblScale);
            this.Controls.Add(this.m_lblName);
            this.Name = "DotNetXyTraceEditControl";
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion
    }
}
