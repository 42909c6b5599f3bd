/*
 * Base control for the settings pages. Init keeps a reference to the shared configuration, the
 * show and retrieve steps do nothing by default, and validation always passes. Pages raise a
 * reload request carrying true, false or null.
 */
using System.Windows.Forms;
using VideoOS.Keyboards.KeyboardPluginBase.ConfigBase;

namespace VideoOS.Keyboards.KeyboardPluginBase.UI
{
    /// <summary>
    /// Base UserControl for the settings pages of the Keyboard plugin base.
    /// </summary>
    public partial class SettingsUIBase : UserControl, ISettingUI
    {
        public delegate void ReloadConfiguration_Requested(bool? userPrivate);

        protected KeyboardPluginConfigurationBase _config;

        public SettingsUIBase()
        {
            InitializeComponent();
        }

        [System.ComponentModel.Browsable(true)]
        public event ReloadConfiguration_Requested ReloadConfigurationRequested;
        /// <summary>
        /// The handler is copied to a local first, so an unsubscribe between the null check and the
        /// call cannot leave it null.
        /// </summary>
        protected void OnReloadConfigurationRequested(bool? userPrivate)
        {
            ReloadConfiguration_Requested handler = ReloadConfigurationRequested;
            if (handler != null)
            {
                handler(userPrivate);
            }
        }

        /// <summary>
        /// Lays the controls out in a titled box, one row each behind its label; the page takes the
        /// height that they need.
        /// </summary>
        protected void AddSettingRows(string title, string[] labels, Control[] controls)
        {
            GroupBox groupBox = new GroupBox();
            groupBox.Text = title;
            groupBox.Dock = DockStyle.Top;
            groupBox.AutoSize = true;
            TableLayoutPanel table = new TableLayoutPanel();
            table.ColumnCount = 2;
            table.Dock = DockStyle.Top;
            table.AutoSize = true;
            for (int i = 0; i < labels.Length; i++)
            {
                Label label = new Label();
                label.Text = labels[i];
                label.AutoSize = true;
                label.Anchor = AnchorStyles.Left;
                table.Controls.Add(label, 0, i);
                controls[i].Anchor = AnchorStyles.Left | AnchorStyles.Right;
                table.Controls.Add(controls[i], 1, i);
            }
            groupBox.Controls.Add(table);
            Controls.Add(groupBox);
            AutoSize = true;
        }

        #region ISettingUI implementation

        public virtual void Init(KeyboardPluginConfigurationBase config)
        {
            _config = config;
        }

        public virtual void ShowProperties()
        {
        }

        public virtual void RetrieveProperties()
        {
        }

        public virtual bool ValidateData()
        {
            return true;
        }

        #endregion ISettingUI implementation
    }
}
