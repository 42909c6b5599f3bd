/*
 * Drives the Pelco KBD300A options page the way the client's options dialog does. Controls are
 * found by type in the generated WinForms tree, and private handlers are called by reflection
 * where WinForms events would call them. The tests save edited settings and check that a running
 * background plug-in reloads them and that a new plug-in definition shows them. They check that
 * leaving the group and action cells of a mapped key keeps its action and display text. They also
 * check that switching to the shared profile shows and saves the shared configuration.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using VideoOS.Keyboards.KeyboardPluginBase.ConfigBase;
using VideoOS.Keyboards.KeyboardPluginBase.PluginBase;
using VideoOS.Keyboards.KeyboardPluginBase.UI;
using VideoOS.Keyboards.PelcoKBD300APlugin;
using VideoOS.Platform.Background;
using VideoOS.Platform.Client;
using Xunit;

namespace KeyboardPlugins.Tests
{
    /// <summary>
    /// The Pelco KBD300A's setup page as the client's options dialog uses it: generated, shown
    /// (Init), saved with OK (SaveChanges) and closed.
    /// </summary>
    public class SetupTests
    {
        public SetupTests()
        {
            TestClient.Reset();
            // The folder under the user's application data is deleted so that nothing an earlier
            // test or run saved there is loaded.
            string stores = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "VideoOS.Platform");
            if (Directory.Exists(stores))
            {
                Directory.Delete(stores, true);
            }
        }

        private static IEnumerable<T> Find<T>(Control root) where T : Control
        {
            // The search is depth first, each parent before its descendants, and a match's own
            // children are searched too, so nested matches are returned as well.
            foreach (Control child in root.Controls)
            {
                if (child is T)
                {
                    yield return (T)child;
                }
                foreach (T found in Find<T>(child))
                {
                    yield return found;
                }
            }
        }

        private static KeyboardOptionsDialogPluginBase Options(PelcoKBD300ADefinition keyboard)
        {
            // Single throws unless the definition offers exactly one options dialog plug-in.
            return (KeyboardOptionsDialogPluginBase)keyboard.OptionsDialogPlugins.Single();
        }

        /// <summary>Generates and shows the page of a newly started keyboard plug-in.</summary>
        private static OptionsDialogUserControl ShowPage(PelcoKBD300ADefinition keyboard)
        {
            // The order is definition Init, then page generation, then the dialog's Init.
            keyboard.Init();
            OptionsDialogUserControl page = Options(keyboard).GenerateUserControl();
            Options(keyboard).Init();
            return page;
        }

        [Fact]
        public void SavedPageIsStoredRestartsTheBackgroundPluginAndIsShownAtTheNextStart()
        {
            PelcoKBD300ADefinition keyboard = new PelcoKBD300ADefinition();
            OptionsDialogUserControl page = ShowPage(keyboard);
            BackgroundPlugin background = keyboard.BackgroundPlugins.Single();
            // The background plug-in is started so that the test can see it restart after the
            // save.
            background.Init();
            try
            {
                // The page's only check box is expected to be the flip-tilt option, as the
                // FlipTilt assertion below shows. The first combo box of the serial settings holds
                // the port name.
                Find<CheckBox>(page).Single().Checked = true;
                Find<ComboBox>(Find<SerialCommunicationSettingsUI>(page).Single()).First().Text = "/dev/ttyUSB7";
                // The page hands its configuration to the plug-in definition, then OK saves it.
                ((KeyboardPluginSetupUserControl)page).RetrieveProperties();
                // This reference is kept to detect the restart: the definition is expected to hold
                // a different configuration object once the stored one is loaded.
                KeyboardPluginConfigurationBase edited = keyboard.PluginConfig;
                Options(keyboard).SaveChanges();
                Options(keyboard).Close();

                // The restart drops the edited configuration and loads the stored one.
                Assert.True(SpinWait.SpinUntil(() => !ReferenceEquals(keyboard.PluginConfig, edited), 5000));
                Assert.True(keyboard.PluginConfig.FlipTilt);
            }
            finally
            {
                // Closed in finally so that a failed assertion does not leave the background
                // plug-in running into the next test.
                background.Close();
                keyboard.Close();
            }

            // A fresh definition is expected to show what SaveChanges stored, checked through the
            // same two controls.
            PelcoKBD300ADefinition nextStart = new PelcoKBD300ADefinition();
            OptionsDialogUserControl shown = ShowPage(nextStart);
            Assert.True(Find<CheckBox>(shown).Single().Checked);
            Assert.Equal("/dev/ttyUSB7", Find<ComboBox>(Find<SerialCommunicationSettingsUI>(shown).Single()).First().Text);
            Options(nextStart).Close();
        }

        /// <summary>The grid's handler of a cell that the user leaves, as WinForms calls it.</summary>
        private static void Leave(Control page, string handler, DataGridView grid, int column, int row)
        {
            // The private handler takes the grid as sender and the cell's column and row, as
            // WinForms passes them on CellValidated.
            typeof(ActionsMappingSettingsUI).GetMethod(handler, BindingFlags.NonPublic | BindingFlags.Instance)
                .Invoke(Find<ActionsMappingSettingsUI>(page).Single(), new object[] { grid, new DataGridViewCellEventArgs(column, row) });
        }

        [Fact]
        public void PassingThroughTheGroupAndActionCellsKeepsTheMapping()
        {
            PelcoKBD300ADefinition keyboard = new PelcoKBD300ADefinition();
            keyboard.Init();
            KeyboardPluginConfigurationBase config = keyboard.CreateKeyboardPluginConfiguration();
            config.SetKeyNameActionNameMapping("5", "Browse.Next", string.Empty);
            // The mapping is saved before the page is generated, so that the page loads it.
            Options(keyboard).SavePluginConfiguration(config);
            OptionsDialogUserControl page = Options(keyboard).GenerateUserControl();
            Options(keyboard).Init();
            // The key grid is the one with a DisplayText column, and the number grid is the other.
            DataGridView keys = Find<DataGridView>(page).Single(grid => grid.Columns.Contains("DisplayText"));
            DataGridView numbers = Find<DataGridView>(page).Single(grid => !grid.Columns.Contains("DisplayText"));
            // The first row with a non-empty cell 1 is taken as the mapped key. Its action in cell
            // 2 is kept for comparison, and cell 3 is given new text.
            DataGridViewRow mapped = keys.Rows.Cast<DataGridViewRow>().First(row => !string.IsNullOrEmpty(row.Cells[1].Value as string));
            object action = mapped.Cells[2].Value;
            mapped.Cells[3].Value = "Custom";

            // Leaving the group column, then the action column, then the number grid's first cell
            // must not reset the edited row.
            Leave(page, "_actionsDataGridView_CellValidated", keys, 1, mapped.Index);
            Leave(page, "_actionsDataGridView_CellValidated", keys, 2, mapped.Index);
            Leave(page, "_numberMappingsDataGridView_CellValidated", numbers, 1, 0);
            Assert.Equal(action, mapped.Cells[2].Value);
            Assert.Equal("Custom", mapped.Cells[3].Value);
            // The number grid's first row is expected to show Browse.Next, the action saved for
            // key 5.
            Assert.Equal("Browse.Next", numbers.Rows[0].Cells[2].Value);
            Options(keyboard).Close();
        }

        [Fact]
        public void SwitchingTheProfileShowsAndStoresTheSharedConfiguration()
        {
            PelcoKBD300ADefinition keyboard = new PelcoKBD300ADefinition();
            keyboard.Init();
            KeyboardPluginConfigurationBase shared = keyboard.CreateKeyboardPluginConfiguration();
            // Two configurations are saved: first the shared one with FlipTilt on, then the
            // user-private one. The page first shows the user-private one, with the box unchecked.
            shared.LoadAsUserPrivate = false;
            shared.FlipTilt = true;
            Options(keyboard).SavePluginConfiguration(shared);
            KeyboardPluginConfigurationBase userPrivate = keyboard.CreateKeyboardPluginConfiguration();
            userPrivate.LoadAsUserPrivate = true;
            Options(keyboard).SavePluginConfiguration(userPrivate);

            OptionsDialogUserControl page = Options(keyboard).GenerateUserControl();
            Options(keyboard).Init();
            Assert.False(Find<CheckBox>(page).Single().Checked);

            // As a confirmed click on the shared profile does.
            UserProfileSettingsUI profile = Find<UserProfileSettingsUI>(page).Single();
            profile.LoadAsUserPrivate = false;
            // Invoked by reflection with false, as a confirmed click on the shared profile raises
            // it. The page then reloads and shows the shared configuration.
            typeof(SettingsUIBase).GetMethod("OnReloadConfigurationRequested", BindingFlags.NonPublic | BindingFlags.Instance)
                .Invoke(profile, new object[] { false });
            Assert.True(Find<CheckBox>(page).Single().Checked);

            // SaveChanges now stores the shared configuration, and loading afterwards must return
            // it with LoadAsUserPrivate off and FlipTilt on.
            Options(keyboard).SaveChanges();
            Options(keyboard).Close();
            KeyboardPluginConfigurationBase loaded = Options(keyboard).LoadKeyboardPluginConfiguration();
            Assert.False(loaded.LoadAsUserPrivate);
            Assert.True(loaded.FlipTilt);
        }
    }
}
