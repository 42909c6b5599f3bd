/*
 * A Windows Forms settings control that edits a keyboard configuration's key-to-action mappings in
 * two grids. The upper grid holds keys whose names are positive numbers, with number, group,
 * action and a delete icon; the lower grid holds every other key, with key, group, action and an
 * optional display text. ShowProperties fills both grids from the config, and RetrieveProperties
 * clears the config's mappings and writes every row back. While the user edits, the validation
 * handlers rebind a row's action list when its group changes and refill the display text when its
 * action changes. The number grid also accepts only digits, rejects duplicate numbers and deletes
 * rows on request.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using VideoOS.RemoteClient.Application.Actions;
using VideoOS.Keyboards.KeyboardPluginBase.ConfigBase;

namespace VideoOS.Keyboards.KeyboardPluginBase.UI
{
    /// <summary>
    /// A component for mapping keys to actions.
    /// </summary>
    public class ActionsMappingSettingsUI : SettingsUIBase
    {
        #region Private members
        
        /// <summary>
        /// Initializes a new instance of the <see cref="ActionsMappingSettingsUI"/> class.
        /// </summary>
        public ActionsMappingSettingsUI()
        {
            // Init reads the grids' columns, so it must run after InitializeComponent has created
            // them.
            InitializeComponent();
            Init();
        }

        /// <summary>
        /// Shows the current config object.
        /// </summary>
        public override void ShowProperties()
        {
            // Without a config there is nothing to show, so the grids keep their current rows.
            if (_config != null)
            {
                ShowActions(_config);
            }
        }

        /// <summary>
        /// Retrieves the changed values into the config object.
        /// </summary>
        public override void RetrieveProperties()
        {
            // Without a config there is nothing to write back to, and the grid contents are
            // ignored.
            if (_config != null)
            {
                RetrieveActions(_config);
            }
        }

        /// <summary>
        /// Binds the group column (index 1) of each grid to its list of action groups: the number
        /// grid to AllGenericActionGroups and the key grid to AllActionGroups. If column 1 is not a
        /// combo-box column, that grid's group list is left unbound.
        /// </summary>
        private void Init()
        {
            _numberGroupsBindingSource = new BindingSource();
            _numberGroupsBindingSource.DataSource = Global.AllGenericActionGroups;
            _genericGroupsBindingSource = new BindingSource();
            _genericGroupsBindingSource.DataSource = Global.AllActionGroups;

            DataGridViewComboBoxColumn column = _numberMappingsDataGridView.Columns[1] as DataGridViewComboBoxColumn;
            if (column != null)
            {
                column.DataSource = _numberGroupsBindingSource;
            }
            column = _genericMappingsDataGridView.Columns[1] as DataGridViewComboBoxColumn;
            if (column != null)
            {
                column.DataSource = _genericGroupsBindingSource;
            }
        }

        /// <summary>
        /// Handles the VisibleChanged event of the ActionsMappingSettingsUI control to divide the width over the columns. 
        /// </summary>
        private void ActionsMappingSettingsUI_VisibleChanged(object sender, EventArgs e)
        {
            // calculate visible number of columns to divide the width evenly
            int viscols = 0;
            // Hidden columns, such as the display text column when the config does not support it,
            // are not counted.
            foreach (DataGridViewColumn dgvc in _genericMappingsDataGridView.Columns)
            {
                if (dgvc.Visible) { viscols++; }
            }

            // now set the width to 1/ columns, but not below a column's minimum width
            int columnwidth = _genericMappingsDataGridView.Width / viscols;

            
            // Sets the first viscols-1 columns by index and leaves out the last one, so its width
            // comes from its own size mode. For example, a grid 312 wide with 3 visible columns
            // gives 104 each, and a column with minimum width 100 gets 104.
            for (int i = 0; i < viscols-1; ++i)
            {
                _genericMappingsDataGridView.Columns[i].Width = Math.Max(columnwidth, _genericMappingsDataGridView.Columns[i].MinimumWidth);
            }
        }

        /// <summary>
        /// Rebuilds both grids from scratch, one row per key name. For example, "7" goes to the
        /// number grid, while "0", "-2" or "F1" go to the key grid, because only names that parse
        /// to an int above zero count as numbers.
        /// </summary>
        private void ShowActions(KeyboardPluginConfigurationBase config)
        {
            int genericIndex = 0, numberIndex = 0;
            _genericMappingsDataGridView.Rows.Clear();
            _numberMappingsDataGridView.Rows.Clear();
            int keynumber = -1;
            foreach (string keyName in config.KeyNames)
            {
                IAction action = config.GetActionByKeyName(keyName);
                string displayText = config.GetDisplayTextByKeyName(keyName);
                if (int.TryParse(keyName, out keynumber) && keynumber > 0)
                {
                    // The number grid allows user-added rows, and Rows.Add inserts above its empty
                    // new-row line, so numberIndex still points at the row just added.
                    _numberMappingsDataGridView.Rows.Add();
                    ShowActionLine(_numberMappingsDataGridView.Rows[numberIndex], keyName, action, displayText);
                    numberIndex++;
                }
                else
                {
                    _genericMappingsDataGridView.Rows.Add();
                    ShowActionLine(_genericMappingsDataGridView.Rows[genericIndex], keyName, action, displayText);
                    genericIndex++;
                }
            }

            // With display text supported, the action column stops filling the width so the
            // display text column takes the remaining space, and typed input is capped at the
            // config's maximum length.
            if (config != null && config.SupportsGenericMappingDisplayText)
            {
                _genericMappingsDataGridView.Columns["ActionColumn"].AutoSizeMode = DataGridViewAutoSizeColumnMode.NotSet;
                _genericMappingsDataGridView.Columns["DisplayText"].Visible = true;
                _genericMappingsDataGridView.Columns["DisplayText"].AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
                DataGridViewTextBoxColumn textBoxColumn = _genericMappingsDataGridView.Columns["DisplayText"] as DataGridViewTextBoxColumn;
                if (textBoxColumn != null)
                {
                    textBoxColumn.MaxInputLength = config.MaxDisplayTextLength;
                }
            }
        }

        /// <summary>
        /// Fills one row: the key name, the action's group (null when there is no action), and an
        /// action combo bound to that group's actions. Any cast or lookup failure is logged and
        /// leaves the row partly filled.
        /// </summary>
        private void ShowActionLine(DataGridViewRow row, string keyName, IAction action, string displayText)
        {
            if (row == null)
            {
                return;
            }

            try
            {
                DataGridViewTextBoxCell keyCell = (DataGridViewTextBoxCell)row.Cells[0];
                keyCell.Value = keyName;
                DataGridViewComboBoxCell groupCell = (DataGridViewComboBoxCell)row.Cells[1];
                string fullGroupName = action == null ? null : action.Group.FullDisplayName;
                groupCell.Value = fullGroupName;

                DataGridViewComboBoxCell actionCell = (DataGridViewComboBoxCell)row.Cells[2];
                List<IAction> actionList = Global.GetGroupActions(fullGroupName);
                ShowOneAction(actionCell, action, actionList);

                // In the number grid, cell 3 is the delete image, so the cast gives null and no
                // display text is set.
                DataGridViewTextBoxCell displayTextCell = row.Cells[3] as DataGridViewTextBoxCell;
                if (displayTextCell != null)
                {
                    displayTextCell.Value = LimitDisplayTextSize(displayText);
                    // Records which action this display text belongs to. OnActionChanged compares
                    // it with the action cell to tell a real action change from a plain
                    // revalidation.
                    displayTextCell.Tag = actionCell.Value;
                }
            }
            catch (Exception ex)
            {
                Logger.LogException(GetType().Name, "ActionsMappingSettingsUI.ShowActionLine: ", ex);
            }
        }

        /// <summary>
        /// Cuts text longer than the config's MaxDisplayTextLength. For example, a maximum of 10
        /// turns "Camera view one" into "Camera vie". Null is returned unchanged, and _config must
        /// be set.
        /// </summary>
        private string LimitDisplayTextSize(string displayText)
        {
            // should not happen because of limitation set on the text box
            if (displayText != null && displayText != null && displayText.Length > _config.MaxDisplayTextLength)
            {
                displayText = displayText.Substring(0, _config.MaxDisplayTextLength);
            }
            return displayText;
        }

        /// <summary>
        /// Gives the cell its own binding over the action list. The cell shows each action's
        /// DisplayName and stores its FullName as the value. If the action is not in the list, the
        /// cell is set to an empty string and its Tag is cleared, which effectively drops the
        /// selection.
        /// </summary>
        private void ShowOneAction(DataGridViewComboBoxCell actionCell, IAction action, List<IAction> actionList)
        {
            if (actionCell == null || actionList == null)
            {
                return;
            }
            BindingSource actionBinding = new BindingSource();
            actionBinding.DataSource = actionList;
            actionCell.DataSource = actionBinding;
            actionCell.DisplayMember = "DisplayName";
            actionCell.ValueMember = "FullName";
            IAction found = FindActionFromActionList(action, actionList);
            if (found != null)
            {
                actionCell.Value = found.FullName;
                actionCell.Tag = found;
            }
            else
            {
                actionCell.Value = string.Empty;
                actionCell.Tag = null;
                Logger.LogDebug(string.Format("ActionsMappingSettingsUI.ShowOneAction: Action({0}) is not in the list ", action == null ? string.Empty : action.FullName));
            }
        }

        /// <summary>
        /// A null action is looked up as EmptyAction, so "no action" selects the list's empty entry
        /// when the list has one. Returns null when no FullName matches.
        /// </summary>
        private IAction FindActionFromActionList(IAction action, List<IAction> actionList)
        {
            action = action ?? Actions.EmptyAction.Instance;
            return actionList.Find(e => e.FullName == action.FullName);
        }

        /// <summary>
        /// Same lookup by full name, with null treated as EmptyAction's full name.
        /// </summary>
        private IAction FindActionFromActionList(string actionFullName, List<IAction> actionList)
        {
            actionFullName = actionFullName ?? Actions.EmptyAction.Instance.FullName;
            return actionList.Find(e => e.FullName == actionFullName);
        }

        /// <summary>
        /// Clears all existing mappings first, so any key missing from the grids ends up unmapped.
        /// Each row is written in its own try block, so one bad row is logged and skipped without
        /// losing the rest. Cell values that are not strings are passed on as null.
        /// </summary>
        private void RetrieveActions(KeyboardPluginConfigurationBase config)
        {
            config.ResetKeyActionMappings();
            
            foreach (DataGridViewRow row in _genericMappingsDataGridView.Rows)
            {
                try
                {
                    string keyName = row.Cells[0].Value as string;
                    string actionName = row.Cells[2].Value as string;
                    string displayText = row.Cells[3].Value as string;
                    config.SetKeyNameActionNameMapping(keyName, actionName, displayText);
                }
                catch (Exception ex)
                {
                    Logger.LogException(GetType().Name, "ActionsMappingSettingsUI.RetrieveActions: generic", ex);
                }
            }
            // Numbered keys have no display text column, so an empty display text is stored for
            // them.
            foreach (DataGridViewRow row in _numberMappingsDataGridView.Rows)
            {
                try
                {
                    string keyName = row.Cells[0].Value as string;
                    string actionName = row.Cells[2].Value as string;
                    config.SetKeyNameActionNameMapping(keyName, actionName, string.Empty);
                }
                catch (Exception ex)
                {
                    Logger.LogException(GetType().Name, "ActionsMappingSettingsUI.RetrieveActions: numbers", ex);
                }
            }
        }

        /// <summary>
        /// Rebinds the row's action combo to the actions of the newly chosen group. The current
        /// action name is kept if the new group contains it; otherwise the action cell is cleared.
        /// </summary>
        private void OnActionGroupChanged(DataGridView gridView, int rowIndex)
        {
            if (gridView != null)
            {
                try
                {
                    DataGridViewRow row = gridView.Rows[rowIndex];
                    DataGridViewComboBoxCell actionCell = (DataGridViewComboBoxCell)row.Cells[2];
                    string fullGroupName = row.Cells[1].Value as string;
                    List<IAction> actionList = Global.GetGroupActions(fullGroupName);
                    ShowOneAction(actionCell, FindActionFromActionList(actionCell.Value as string, actionList), actionList);
                }
                catch (Exception ex)
                {
                    Logger.LogException(GetType().Name, "ActionsMappingSettingsUI.OnActionGroupChanged: ", ex);
                }
            }
        }

        /// <summary>
        /// Acts only when the action cell's value differs from the value stored in the display text
        /// cell's Tag. The display text is then replaced by the new action's display name,
        /// truncated to the allowed length, or left empty when no action is chosen or the name is
        /// not found.
        /// </summary>
        private void OnActionChanged(DataGridView gridView, int rowIndex)
        {
            if (gridView != null)
            {
                try
                {
                    DataGridViewRow row = gridView.Rows[rowIndex];
                    DataGridViewTextBoxCell displayTextCell = row.Cells[3] as DataGridViewTextBoxCell;
                    if (displayTextCell != null && !Equals(displayTextCell.Tag, row.Cells[2].Value))
                    {
                        // everytime an action changed we need to reset the displaytext to empty first since
                        // user might have changed back to plugin without typing on the text box
                        displayTextCell.Tag = row.Cells[2].Value;
                        displayTextCell.Value = string.Empty;

                        DataGridViewComboBoxCell actionCell = (DataGridViewComboBoxCell)row.Cells[2];
                        if (actionCell != null)
                        {
                            string fullActionName = actionCell.Value.ToString();
                            if (!string.IsNullOrWhiteSpace(fullActionName))
                            {
                                IAction changedAction = Global.GetActionByName(fullActionName);
                                if (changedAction != null)
                                {
                                    displayTextCell.Value = LimitDisplayTextSize(changedAction.DisplayName);
                                }
                            }
                            else
                            {
                                displayTextCell.Value = string.Empty;
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    Logger.LogException(GetType().Name, "ActionsMappingSettingsUI.OnActionChanged: ", ex);
                }
            }
        }


        /// <summary>
        /// Detaches the DataError and CellValidated handlers that InitializeComponent attached to
        /// both grids.
        /// </summary>
        private void Clear()
        {
            if (_genericMappingsDataGridView != null)
            {
                _genericMappingsDataGridView.DataError -= _actionsDataGridView_DataError;
                _genericMappingsDataGridView.CellValidated -= _actionsDataGridView_CellValidated;
            }
            if (_numberMappingsDataGridView != null)
            {
                _numberMappingsDataGridView.DataError -= _numberMappingsDataGridView_DataError;
                _numberMappingsDataGridView.CellValidated -= _numberMappingsDataGridView_CellValidated;
            }
        }

        /// <summary>
        /// Swallows every key that is neither a digit nor a control character, so editing keys such
        /// as Backspace still work in the number cell.
        /// </summary>
        private void NumberColumn_KeyPress(object sender, KeyPressEventArgs e)
        {
            if (!char.IsControl(e.KeyChar)
                && !char.IsDigit(e.KeyChar))
            {
                e.Handled = true;
            }
        }

        /// <summary>
        /// Commit the edit value
        /// </summary>
        /// <param name="dgv"></param>
        private void CommitEditToDataGridView(DataGridView dgv)
        {
            // Pushes a pending edit into the cell value right away. For combo boxes this means the
            // chosen item becomes the cell's Value as soon as it is picked, rather than when the
            // cell is left.
            if (dgv != null && dgv.IsCurrentCellDirty)
            {
                dgv.CommitEdit(DataGridViewDataErrorContexts.Commit);
            }
        }


        #endregion

        #region Actions Mapping Grid

        /// <summary>
        /// A group change runs both handlers, in that order. The action list is rebound first,
        /// possibly clearing the action, and then the display text is brought in line with the
        /// resulting action.
        /// </summary>
        private void _actionsDataGridView_CellValidated(object sender, DataGridViewCellEventArgs e)
        {
            if (e != null && e.RowIndex > -1)
            {
                if (e.ColumnIndex == 1)
                {
                    OnActionGroupChanged(_genericMappingsDataGridView, e.RowIndex);
                }
                if (e.ColumnIndex == 2 || e.ColumnIndex == 1)
                {
                    OnActionChanged(_genericMappingsDataGridView, e.RowIndex);
                }
            }
        }

        /// <summary>
        /// Handling DataError stops the grid from showing its default error dialog; the exception
        /// is only logged.
        /// </summary>
        private void _actionsDataGridView_DataError(object sender, DataGridViewDataErrorEventArgs e)
        {
            Logger.LogException(GetType().Name, "ActionsMappingSettingsUI._actionsDataGridView_DataError: ", e.Exception);
            e.Cancel = true;
        }

        private void _genericMappingsDataGridView_CurrentCellDirtyStateChanged(object sender, EventArgs e)
        {
            CommitEditToDataGridView(_genericMappingsDataGridView);
        }

        #endregion

        #region Actions Mapping by numbers grid

        /// <summary>
        /// The grid reuses editing controls across columns, so the digit filter is removed every
        /// time and re-added only for the number column. This keeps it from stacking up or staying
        /// attached to other columns' text boxes.
        /// </summary>
        private void _numberMappingsDataGridView_EditingControlShowing(object sender, DataGridViewEditingControlShowingEventArgs e)
        {
            e.Control.KeyPress -= new KeyPressEventHandler(NumberColumn_KeyPress);
            if (_numberMappingsDataGridView.CurrentCell.ColumnIndex == 0) //Desired Column
            {
                TextBox tb = e.Control as TextBox;
                if (tb != null)
                {
                    tb.KeyPress += new KeyPressEventHandler(NumberColumn_KeyPress);
                }
            }
        }

        private void _numberMappingsDataGridView_DataError(object sender, DataGridViewDataErrorEventArgs e)
        {
            Logger.LogException(GetType().Name, "ActionsMappingSettingsUI._numberMappingsDataGridView_DataError: ", e.Exception);
            e.Cancel = true;
        }

        /// <summary>
        /// Only the number column is checked. The typed text is compared as a string with every
        /// other committed row's number, and a match shows an error and cancels validation, keeping
        /// the user in the cell. For example, with rows "3" and "5", entering "5" in a third row is
        /// refused.
        /// </summary>
        private void _numberMappingsDataGridView_CellValidating(object sender, DataGridViewCellValidatingEventArgs e)
        {
            if (e.ColumnIndex != 0) // keynumber column
            {
                return;
            }
            if (e.FormattedValue != null)
            {
                foreach (DataGridViewRow row in _numberMappingsDataGridView.Rows)
                {
                    if (row.Index != e.RowIndex
                        && !row.IsNewRow
                        && row.Cells[0].Value != null
                        && row.Cells[0].Value.ToString()== e.FormattedValue.ToString())
                    {
                        MessageBox.Show(this, StringResources.DuplicateNumberNotAllowed, string.Empty, MessageBoxButtons.OK, MessageBoxIcon.Error);
                        e.Cancel = true;
                        return;
                    }
                }
                _numberMappingsDataGridView.Rows[e.RowIndex].ErrorText = string.Empty;
            }
        }

        /// <summary>
        /// Normalizes the number cell to the string form of the int returned by
        /// Util.ConvertStringToInt. A group change rebinds the action list only, since this grid
        /// has no display text to update.
        /// </summary>
        private void _numberMappingsDataGridView_CellValidated(object sender, DataGridViewCellEventArgs e)
        {
            if (e != null && e.RowIndex > -1)
            {
                if (e.ColumnIndex == 0)
                {
                    object oNum = _numberMappingsDataGridView.Rows[e.RowIndex].Cells[e.ColumnIndex].Value;
                    if (oNum != null)
                    {
                        int num = Util.ConvertStringToInt(oNum.ToString());
                        _numberMappingsDataGridView.Rows[e.RowIndex].Cells[e.ColumnIndex].Value = num.ToString();
                    }
                }
                else if (e.ColumnIndex == 1)
                {
                    OnActionGroupChanged(_numberMappingsDataGridView, e.RowIndex);
                }
            }
        }

        /// <summary>
        /// The last row is the grid's empty new-row line and is ignored. Clicking the delete icon
        /// (column 3) removes the row at once if it has no number, and otherwise only after the
        /// user confirms.
        /// </summary>
        private void _numberMappingsDataGridView_CellContentClick(object sender, DataGridViewCellEventArgs e)
        {
            // Ignore if empty
            if (e.RowIndex != _numberMappingsDataGridView.Rows.Count - 1)
            {
                if (e.ColumnIndex == 3)
                {
                    object oNum = _numberMappingsDataGridView.Rows[e.RowIndex].Cells[0].Value;
                    if (oNum == null || string.IsNullOrEmpty(oNum.ToString()) || DialogResult.Yes == MessageBox.Show(this, string.Format(StringResources.DeleteAsk, oNum), string.Empty, MessageBoxButtons.YesNo, MessageBoxIcon.Question))
                    {
                        _numberMappingsDataGridView.Rows.Remove(_numberMappingsDataGridView.Rows[e.RowIndex]);
                        CommitEditToDataGridView(_numberMappingsDataGridView);
                    }
                }
            }
        }

        /// <summary>
        /// Puts the delete icon into the image cell of the row at e.RowIndex. The column-count
        /// check makes sure cell 3 exists.
        /// </summary>
        private void _numberMappingsDataGridView_RowsAdded(object sender, DataGridViewRowsAddedEventArgs e)
        {
            if (e.RowCount > 0 && _numberMappingsDataGridView.Columns.Count > 3)
            {
                DataGridViewImageCell dgvImgCell = _numberMappingsDataGridView.Rows[e.RowIndex].Cells[3] as DataGridViewImageCell;
                if (dgvImgCell != null)
                {
                    dgvImgCell.Value = StringResources.delete;
                }
            }
        }

        /// <summary>
        /// Commits immediately, so combo selections in the number grid reach the cell value without
        /// waiting for the cell to be left.
        /// </summary>
        private void _numberMappingsDataGridView_CurrentCellDirtyStateChanged(object sender, EventArgs e)
        {
            CommitEditToDataGridView(_numberMappingsDataGridView);
        }
        #endregion

        #region IDisposable Support

        /// <summary>
        /// Disposes the designer container, if any, before the base control.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        #endregion

        #region Private members

        // Required designer variable.
        private IContainer components = null;
        /// <summary>
        /// Group list for the number grid's group column, set up in Init.
        /// </summary>
        private BindingSource _numberGroupsBindingSource;
        /// <summary>
        /// Group list for the key grid's group column, set up in Init.
        /// </summary>
        private BindingSource _genericGroupsBindingSource;
        #endregion

        #region Designer code

        /// <summary>
        /// Builds a vertical split: the number grid in the top panel and the key grid in the bottom
        /// one. The code reads cells by index, so both grids must keep their column order. That
        /// order is key or number at 0, group at 1, action at 2, and then the delete image or
        /// display text at 3. The display text column starts hidden and is shown by ShowActions.
        /// </summary>
        private void InitializeComponent()
        {
            splitContainer2 = new SplitContainer();
            groupBox1 = new GroupBox();
            _numberMappingsDataGridView = new System.Windows.Forms.DataGridView();
            dataGridViewTextBoxColumn1 = new DataGridViewTextBoxColumn();
            dataGridViewComboBoxColumn1 = new DataGridViewComboBoxColumn();
            dataGridViewComboBoxColumn2 = new DataGridViewComboBoxColumn();
            _imageColumn = new DataGridViewImageColumn();
            _actionsGroupBox = new GroupBox();
            _genericMappingsDataGridView = new System.Windows.Forms.DataGridView();
            KeyColumn = new DataGridViewTextBoxColumn();
            GroupColumn = new DataGridViewComboBoxColumn();
            ActionColumn = new DataGridViewComboBoxColumn();
            DisplayText = new DataGridViewTextBoxColumn();
            ((ISupportInitialize)splitContainer2).BeginInit();
            splitContainer2.Panel1.SuspendLayout();
            splitContainer2.Panel2.SuspendLayout();
            splitContainer2.SuspendLayout();
            groupBox1.SuspendLayout();
            ((ISupportInitialize)_numberMappingsDataGridView).BeginInit();
            _actionsGroupBox.SuspendLayout();
            ((ISupportInitialize)_genericMappingsDataGridView).BeginInit();
            SuspendLayout();
            // 
            // splitContainer2
            // 
            splitContainer2.Dock = DockStyle.Fill;
            splitContainer2.Location = new Point(0, 0);
            splitContainer2.Name = "splitContainer2";
            splitContainer2.Orientation = Orientation.Horizontal;
            // 
            // splitContainer2.Panel1
            // 
            splitContainer2.Panel1.Controls.Add(groupBox1);
            // 
            // splitContainer2.Panel2
            // 
            splitContainer2.Panel2.Controls.Add(_actionsGroupBox);
            splitContainer2.Size = new Size(318, 327);
            splitContainer2.SplitterDistance = 163;
            splitContainer2.TabIndex = 2;
            // 
            // groupBox1
            // 
            groupBox1.BackColor = Color.Transparent;
            groupBox1.Controls.Add(_numberMappingsDataGridView);
            groupBox1.Dock = DockStyle.Fill;
            groupBox1.Location = new Point(0, 0);
            groupBox1.Name = "groupBox1";
            groupBox1.Size = new Size(318, 163);
            groupBox1.TabIndex = 25;
            groupBox1.TabStop = false;
            groupBox1.Text = "Numbered Command";
            // 
            // _numberMappingsDataGridView
            // 
            _numberMappingsDataGridView.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            _numberMappingsDataGridView.Columns.AddRange(new DataGridViewColumn[]
                {
                    dataGridViewTextBoxColumn1, dataGridViewComboBoxColumn1, dataGridViewComboBoxColumn2,
                    _imageColumn
                });
            _numberMappingsDataGridView.Dock = DockStyle.Fill;
            _numberMappingsDataGridView.EditMode = DataGridViewEditMode.EditOnEnter;
            _numberMappingsDataGridView.Location = new Point(3, 16);
            _numberMappingsDataGridView.MultiSelect = false;
            _numberMappingsDataGridView.Name = "_numberMappingsDataGridView";
            _numberMappingsDataGridView.RowHeadersVisible = false;
            _numberMappingsDataGridView.ScrollBars = ScrollBars.Vertical;
            _numberMappingsDataGridView.Size = new Size(312, 144);
            _numberMappingsDataGridView.TabIndex = 1;
            _numberMappingsDataGridView.CellContentClick +=
                _numberMappingsDataGridView_CellContentClick;
            _numberMappingsDataGridView.CellValidated += _numberMappingsDataGridView_CellValidated;
            _numberMappingsDataGridView.CellValidating +=
                _numberMappingsDataGridView_CellValidating;
            _numberMappingsDataGridView.CurrentCellDirtyStateChanged +=
                _numberMappingsDataGridView_CurrentCellDirtyStateChanged;
            _numberMappingsDataGridView.DataError += _numberMappingsDataGridView_DataError;
            _numberMappingsDataGridView.EditingControlShowing +=
                _numberMappingsDataGridView_EditingControlShowing;
            _numberMappingsDataGridView.RowsAdded += _numberMappingsDataGridView_RowsAdded;
            // 
            // dataGridViewTextBoxColumn1
            // 
            dataGridViewTextBoxColumn1.DataPropertyName = "KeyName";
            dataGridViewTextBoxColumn1.FillWeight = 220f;
            dataGridViewTextBoxColumn1.HeaderText = "Number";
            dataGridViewTextBoxColumn1.MinimumWidth = 80;
            dataGridViewTextBoxColumn1.Name = "dataGridViewTextBoxColumn1";
            dataGridViewTextBoxColumn1.Width = 80;
            // 
            // dataGridViewComboBoxColumn1
            // 
            dataGridViewComboBoxColumn1.DropDownWidth = 2;
            dataGridViewComboBoxColumn1.FillWeight = 280f;
            dataGridViewComboBoxColumn1.HeaderText = "Group";
            dataGridViewComboBoxColumn1.MaxDropDownItems = 20;
            dataGridViewComboBoxColumn1.MinimumWidth = 136;
            dataGridViewComboBoxColumn1.Name = "dataGridViewComboBoxColumn1";
            dataGridViewComboBoxColumn1.Width = 136;
            // 
            // dataGridViewComboBoxColumn2
            // 
            dataGridViewComboBoxColumn2.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
            dataGridViewComboBoxColumn2.DropDownWidth = 2;
            dataGridViewComboBoxColumn2.FillWeight = 358f;
            dataGridViewComboBoxColumn2.HeaderText = "Action";
            dataGridViewComboBoxColumn2.MinimumWidth = 20;
            dataGridViewComboBoxColumn2.Name = "dataGridViewComboBoxColumn2";
            // 
            // _imageColumn
            // 
            _imageColumn.AutoSizeMode = DataGridViewAutoSizeColumnMode.DisplayedCellsExceptHeader;
            _imageColumn.FillWeight = 20f;
            _imageColumn.HeaderText = "";
            _imageColumn.Image = StringResources.delete;
            _imageColumn.MinimumWidth = 20;
            _imageColumn.Name = "_imageColumn";
            _imageColumn.Resizable = DataGridViewTriState.False;
            _imageColumn.Width = 21;
            // 
            // _actionsGroupBox
            // 
            _actionsGroupBox.BackColor = Color.Transparent;
            _actionsGroupBox.Controls.Add(_genericMappingsDataGridView);
            _actionsGroupBox.Dock = DockStyle.Fill;
            _actionsGroupBox.Location = new Point(0, 0);
            _actionsGroupBox.Name = "_actionsGroupBox";
            _actionsGroupBox.Size = new Size(318, 160);
            _actionsGroupBox.TabIndex = 24;
            _actionsGroupBox.TabStop = false;
            _actionsGroupBox.Text = "Keys";
            // 
            // _genericMappingsDataGridView
            // 
            _genericMappingsDataGridView.AllowUserToAddRows = false;
            _genericMappingsDataGridView.AllowUserToDeleteRows = false;
            _genericMappingsDataGridView.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            _genericMappingsDataGridView.Columns.AddRange(new DataGridViewColumn[]
                {KeyColumn, GroupColumn, ActionColumn, DisplayText});
            _genericMappingsDataGridView.Dock = DockStyle.Fill;
            _genericMappingsDataGridView.EditMode = DataGridViewEditMode.EditOnEnter;
            _genericMappingsDataGridView.Location = new Point(3, 16);
            _genericMappingsDataGridView.MultiSelect = false;
            _genericMappingsDataGridView.Name = "_genericMappingsDataGridView";
            _genericMappingsDataGridView.RowHeadersVisible = false;
            _genericMappingsDataGridView.ScrollBars = ScrollBars.Vertical;
            _genericMappingsDataGridView.SelectionMode = DataGridViewSelectionMode.CellSelect;
            _genericMappingsDataGridView.ShowCellErrors = false;
            _genericMappingsDataGridView.ShowRowErrors = false;
            _genericMappingsDataGridView.Size = new Size(312, 141);
            _genericMappingsDataGridView.TabIndex = 2;
            _genericMappingsDataGridView.CellValidated +=
                _actionsDataGridView_CellValidated;
            _genericMappingsDataGridView.CurrentCellDirtyStateChanged +=
                _genericMappingsDataGridView_CurrentCellDirtyStateChanged;
            _genericMappingsDataGridView.DataError +=
                _actionsDataGridView_DataError;
            // 
            // Key
            // 
            KeyColumn.DataPropertyName = "KeyName";
            KeyColumn.FillWeight = 280f;
            KeyColumn.HeaderText = "Key";
            KeyColumn.MinimumWidth = 100;
            KeyColumn.Name = "KeyColumn";
            KeyColumn.ReadOnly = true;
            KeyColumn.SortMode = DataGridViewColumnSortMode.NotSortable;
            // 
            // Group
            // 
            GroupColumn.DropDownWidth = 2;
            GroupColumn.FillWeight = 280f;
            GroupColumn.HeaderText = "Group";
            GroupColumn.MaxDropDownItems = 20;
            GroupColumn.MinimumWidth = 100;
            GroupColumn.Name = "GroupColumn";
            // 
            // Action
            // 
            ActionColumn.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
            ActionColumn.DropDownWidth = 2;
            ActionColumn.FillWeight = 280f;
            ActionColumn.HeaderText = "Action";
            ActionColumn.MinimumWidth = 100;
            ActionColumn.Name = "ActionColumn";
            // 
            // DisplayText
            // 
            DisplayText.FillWeight = 280f;
            DisplayText.HeaderText = "Display Text";
            DisplayText.MinimumWidth = 21;
            DisplayText.Name = "DisplayText";
            DisplayText.Visible = false;
            // 
            // ActionsMappingSettingsUI
            // 
            AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            Controls.Add(splitContainer2);
            Name = "ActionsMappingSettingsUI";
            Size = new Size(318, 327);
            VisibleChanged += ActionsMappingSettingsUI_VisibleChanged;
            splitContainer2.Panel1.ResumeLayout(false);
            splitContainer2.Panel2.ResumeLayout(false);
            ((ISupportInitialize)splitContainer2).EndInit();
            splitContainer2.ResumeLayout(false);
            groupBox1.ResumeLayout(false);
            ((ISupportInitialize)_numberMappingsDataGridView).EndInit();
            _actionsGroupBox.ResumeLayout(false);
            ((ISupportInitialize)_genericMappingsDataGridView).EndInit();
            ResumeLayout(false);
        }

        #endregion

        private GroupBox _actionsGroupBox;
        private DataGridView _genericMappingsDataGridView;
        /// <summary>
        /// Declared with new, these hide base-class members of the same name, so this class's
        /// layout uses its own group box and split container.
        /// </summary>
        new private GroupBox groupBox1;
        new private SplitContainer splitContainer2;
        private DataGridView _numberMappingsDataGridView;
        private DataGridViewTextBoxColumn dataGridViewTextBoxColumn1;
        private DataGridViewComboBoxColumn dataGridViewComboBoxColumn1;
        private DataGridViewComboBoxColumn dataGridViewComboBoxColumn2;
        private DataGridViewImageColumn _imageColumn;
        private DataGridViewTextBoxColumn KeyColumn;
        private DataGridViewComboBoxColumn GroupColumn;
        private DataGridViewComboBoxColumn ActionColumn;
        private DataGridViewTextBoxColumn DisplayText;
    }
}
