namespace VideoOS.Keyboards.KeyboardPluginBase.PluginBase
{
    partial class KeyboardPluginSetupUserControl
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        private System.Windows.Forms.TabControl _keyboardPluginTabControl;
        private System.Windows.Forms.TabPage _actionsMappingTabPage;
        private VideoOS.Keyboards.KeyboardPluginBase.UI.ActionsMappingSettingsUI _actionsMappingSettingsUI;
        private System.Windows.Forms.TabPage _profileTabPage;
        private VideoOS.Keyboards.KeyboardPluginBase.UI.UserProfileSettingsUI _userProfileSettingsUI;
        private System.Windows.Forms.TabPage _aboutTabPage;
        private VideoOS.Keyboards.KeyboardPluginBase.UI.AboutInfoUI _aboutInfoUI;
        private System.Windows.Forms.TabPage _deviceSettingsTabPage;
        private System.Windows.Forms.SplitContainer splitContainer2;
        private System.Windows.Forms.Button _defaultButton;
        private System.Windows.Forms.SplitContainer splitContainer1;
        private System.Windows.Forms.Label _defaultColorLabel;
        private VideoOS.Keyboards.KeyboardPluginBase.UI.JoystickSettingsUI _joystickSettingsUI;
        private System.Windows.Forms.Button _importButton;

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
            this._defaultColorLabel = new System.Windows.Forms.Label();
            this.splitContainer1 = new System.Windows.Forms.SplitContainer();
            this._keyboardPluginTabControl = new System.Windows.Forms.TabControl();
            this._actionsMappingTabPage = new System.Windows.Forms.TabPage();
            this._actionsMappingSettingsUI = new VideoOS.Keyboards.KeyboardPluginBase.UI.ActionsMappingSettingsUI();
            this._deviceSettingsTabPage = new System.Windows.Forms.TabPage();
            this._joystickSettingsUI = new VideoOS.Keyboards.KeyboardPluginBase.UI.JoystickSettingsUI();
            this._profileTabPage = new System.Windows.Forms.TabPage();
            this._userProfileSettingsUI = new VideoOS.Keyboards.KeyboardPluginBase.UI.UserProfileSettingsUI();
            this._aboutTabPage = new System.Windows.Forms.TabPage();
            this._aboutInfoUI = new VideoOS.Keyboards.KeyboardPluginBase.UI.AboutInfoUI();
            this.splitContainer2 = new System.Windows.Forms.SplitContainer();
            this._importButton = new System.Windows.Forms.Button();
            this._defaultButton = new System.Windows.Forms.Button();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).BeginInit();
            this.splitContainer1.Panel1.SuspendLayout();
            this.splitContainer1.Panel2.SuspendLayout();
            this.splitContainer1.SuspendLayout();
            this._keyboardPluginTabControl.SuspendLayout();
            this._actionsMappingTabPage.SuspendLayout();
            this._deviceSettingsTabPage.SuspendLayout();
            this._profileTabPage.SuspendLayout();
            this._aboutTabPage.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer2)).BeginInit();
            this.splitContainer2.Panel2.SuspendLayout();
            this.splitContainer2.SuspendLayout();
            this.SuspendLayout();
            // 
            // _defaultColorLabel
            // 
            this._defaultColorLabel.AutoSize = true;
            this._defaultColorLabel.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this._defaultColorLabel.Location = new System.Drawing.Point(-1, 32);
            this._defaultColorLabel.Name = "_defaultColorLabel";
            this._defaultColorLabel.Size = new System.Drawing.Size(0, 16);
            this._defaultColorLabel.TabIndex = 25;
            // 
            // splitContainer1
            // 
            this.splitContainer1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainer1.FixedPanel = System.Windows.Forms.FixedPanel.Panel2;
            this.splitContainer1.Location = new System.Drawing.Point(0, 0);
            this.splitContainer1.Name = "splitContainer1";
            this.splitContainer1.Orientation = System.Windows.Forms.Orientation.Horizontal;
            // 
            // splitContainer1.Panel1
            // 
            this.splitContainer1.Panel1.BackColor = System.Drawing.Color.Transparent;
            this.splitContainer1.Panel1.Controls.Add(this._keyboardPluginTabControl);
            this.splitContainer1.Panel2.Controls.Add(this.splitContainer2);
            this.splitContainer1.Size = new System.Drawing.Size(372, 377);
            this.splitContainer1.SplitterDistance = 346;
            this.splitContainer1.TabIndex = 26;
            // 
            // _keyboardPluginTabControl
            // 
            this._keyboardPluginTabControl.Controls.Add(this._actionsMappingTabPage);
            this._keyboardPluginTabControl.Controls.Add(this._deviceSettingsTabPage);
            this._keyboardPluginTabControl.Controls.Add(this._profileTabPage);
            this._keyboardPluginTabControl.Controls.Add(this._aboutTabPage);
            this._keyboardPluginTabControl.Dock = System.Windows.Forms.DockStyle.Fill;
            this._keyboardPluginTabControl.Location = new System.Drawing.Point(0, 0);
            this._keyboardPluginTabControl.Name = "_keyboardPluginTabControl";
            this._keyboardPluginTabControl.SelectedIndex = 0;
            this._keyboardPluginTabControl.Size = new System.Drawing.Size(372, 346);
            this._keyboardPluginTabControl.TabIndex = 0;
            // 
            // _actionsMappingTabPage
            // 
            this._actionsMappingTabPage.Controls.Add(this._actionsMappingSettingsUI);
            this._actionsMappingTabPage.Location = new System.Drawing.Point(4, 24);
            this._actionsMappingTabPage.Name = "_actionsMappingTabPage";
            this._actionsMappingTabPage.Padding = new System.Windows.Forms.Padding(3);
            this._actionsMappingTabPage.Size = new System.Drawing.Size(364, 318);
            this._actionsMappingTabPage.TabIndex = 0;
            this._actionsMappingTabPage.Tag = "";
            this._actionsMappingTabPage.Text = "Actions Mapping";
            this._actionsMappingTabPage.UseVisualStyleBackColor = true;
            // 
            // _actionsMappingSettingsUI
            // 
            this._actionsMappingSettingsUI.Dock = System.Windows.Forms.DockStyle.Fill;
            this._actionsMappingSettingsUI.Location = new System.Drawing.Point(3, 3);
            this._actionsMappingSettingsUI.Name = "_actionsMappingSettingsUI";
            this._actionsMappingSettingsUI.Size = new System.Drawing.Size(358, 312);
            this._actionsMappingSettingsUI.TabIndex = 0;
            // 
            // _deviceSettingsTabPage
            // 
            this._deviceSettingsTabPage.Controls.Add(this._joystickSettingsUI);
            this._deviceSettingsTabPage.Location = new System.Drawing.Point(4, 24);
            this._deviceSettingsTabPage.Name = "_deviceSettingsTabPage";
            this._deviceSettingsTabPage.Padding = new System.Windows.Forms.Padding(3);
            this._deviceSettingsTabPage.Size = new System.Drawing.Size(364, 318);
            this._deviceSettingsTabPage.TabIndex = 5;
            this._deviceSettingsTabPage.Text = "Device Settings";
            this._deviceSettingsTabPage.UseVisualStyleBackColor = true;
            // 
            // _joystickSettingsUI
            // 
            this._joystickSettingsUI.Dock = System.Windows.Forms.DockStyle.Top;
            this._joystickSettingsUI.Location = new System.Drawing.Point(3, 3);
            this._joystickSettingsUI.Name = "_joystickSettingsUI";
            this._joystickSettingsUI.Size = new System.Drawing.Size(358, 98);
            this._joystickSettingsUI.TabIndex = 0;
            // 
            // _profileTabPage
            // 
            this._profileTabPage.Controls.Add(this._userProfileSettingsUI);
            this._profileTabPage.Location = new System.Drawing.Point(4, 22);
            this._profileTabPage.Name = "_profileTabPage";
            this._profileTabPage.Padding = new System.Windows.Forms.Padding(3);
            this._profileTabPage.Size = new System.Drawing.Size(192, 74);
            this._profileTabPage.TabIndex = 3;
            this._profileTabPage.Text = "Profile";
            this._profileTabPage.UseVisualStyleBackColor = true;
            // 
            // _userProfileSettingsUI
            // 
            this._userProfileSettingsUI.BackColor = System.Drawing.SystemColors.Control;
            this._userProfileSettingsUI.Dock = System.Windows.Forms.DockStyle.Fill;
            this._userProfileSettingsUI.LoadAsUserPrivate = true;
            this._userProfileSettingsUI.Location = new System.Drawing.Point(3, 3);
            this._userProfileSettingsUI.Name = "_userProfileSettingsUI";
            this._userProfileSettingsUI.Size = new System.Drawing.Size(186, 68);
            this._userProfileSettingsUI.TabIndex = 0;
            // 
            // _aboutTabPage
            // 
            this._aboutTabPage.Controls.Add(this._aboutInfoUI);
            this._aboutTabPage.Location = new System.Drawing.Point(4, 22);
            this._aboutTabPage.Name = "_aboutTabPage";
            this._aboutTabPage.Padding = new System.Windows.Forms.Padding(3);
            this._aboutTabPage.Size = new System.Drawing.Size(192, 74);
            this._aboutTabPage.TabIndex = 4;
            this._aboutTabPage.Text = "About";
            this._aboutTabPage.UseVisualStyleBackColor = true;
            // 
            // _aboutInfoUI
            // 
            this._aboutInfoUI.BackColor = System.Drawing.SystemColors.Control;
            this._aboutInfoUI.Dock = System.Windows.Forms.DockStyle.Fill;
            this._aboutInfoUI.Location = new System.Drawing.Point(3, 3);
            this._aboutInfoUI.Name = "_aboutInfoUI";
            this._aboutInfoUI.Size = new System.Drawing.Size(186, 68);
            this._aboutInfoUI.TabIndex = 0;
            // 
            // splitContainer2
            // 
            this.splitContainer2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainer2.FixedPanel = System.Windows.Forms.FixedPanel.Panel2;
            this.splitContainer2.Location = new System.Drawing.Point(0, 0);
            this.splitContainer2.Name = "splitContainer2";
            // 
            // splitContainer2.Panel2
            // 
            this.splitContainer2.Panel2.Controls.Add(this._importButton);
            this.splitContainer2.Panel2.Controls.Add(this._defaultButton);
            this.splitContainer2.Size = new System.Drawing.Size(372, 27);
            this.splitContainer2.SplitterDistance = 164;
            this.splitContainer2.TabIndex = 24;
            // 
            // _importButton
            // 
            this._importButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this._importButton.Location = new System.Drawing.Point(1, 3);
            this._importButton.Name = "_importButton";
            this._importButton.Size = new System.Drawing.Size(95, 23);
            this._importButton.TabIndex = 9;
            this._importButton.Text = "Import";
            this._importButton.UseVisualStyleBackColor = true;
            this._importButton.Visible = false;
            this._importButton.Click += new System.EventHandler(this._importButton_Click);
            // 
            // _defaultButton
            // 
            this._defaultButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this._defaultButton.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this._defaultButton.Location = new System.Drawing.Point(102, 3);
            this._defaultButton.Name = "_defaultButton";
            this._defaultButton.Size = new System.Drawing.Size(95, 23);
            this._defaultButton.TabIndex = 4;
            this._defaultButton.Text = "Default";
            this._defaultButton.UseVisualStyleBackColor = true;
            this._defaultButton.Click += new System.EventHandler(this._defaultButton_Click);
            // 
            // KeyboardPluginSetupUserControl
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.BackColor = System.Drawing.SystemColors.Control;
            this.Controls.Add(this.splitContainer1);
            this.Controls.Add(this._defaultColorLabel);
            this.Font = new System.Drawing.Font("Arial", 9.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.Name = "KeyboardPluginSetupUserControl";
            this.Size = new System.Drawing.Size(372, 377);
            this.splitContainer1.Panel1.ResumeLayout(false);
            this.splitContainer1.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).EndInit();
            this.splitContainer1.ResumeLayout(false);
            this._keyboardPluginTabControl.ResumeLayout(false);
            this._actionsMappingTabPage.ResumeLayout(false);
            this._deviceSettingsTabPage.ResumeLayout(false);
            this._profileTabPage.ResumeLayout(false);
            this._aboutTabPage.ResumeLayout(false);
            this.splitContainer2.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer2)).EndInit();
            this.splitContainer2.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #endregion
    }
}
