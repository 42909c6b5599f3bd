// Example host: plays the part of the video client application that loads the keyboard plug-ins
// (see README.md, "The start"). It sets up the client stand-in with a few cameras and views,
// initialises the extension plug-ins, then the keyboard plug-ins and their background plug-ins,
// and shows the keyboards' pages of the options dialog.
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using VideoOS.Keyboards.KeyboardPluginBase;
using VideoOS.Platform;
using VideoOS.Platform.Background;
using VideoOS.Platform.Client;
using VideoOS.RemoteClient.Application.Controllers;
using VideoOS.RemoteClient.Application.Data.ContentTypes.CameraContentType;
using VideoOS.Shared.ServerAPI;

namespace ExampleHost
{
    internal static class Program
    {
        /// <summary>
        /// Windows Forms needs the main thread in a single-threaded apartment for its dialogs and
        /// other COM-based features.
        /// </summary>
        [STAThread]
        private static void Main()
        {
            Application.EnableVisualStyles();
            Form mainWindow = new Form();
            mainWindow.Text = "Video client (example host)";
            ControllerManager client = new ControllerManager(mainWindow);
            // Camera and view ids are the loop counter as text, 1 to 4.
            for (int i = 1; i <= 4; i++)
            {
                client.ApplicationController.SystemInformation.ServerConfiguration.AllCameras.Add(new Camera("Camera " + i, i.ToString()));
                client.ApplicationController.Configuration.ViewGroupManager.Views.Add(
                    new VideoOS.RemoteClient.Application.Data.Configuration.View("View " + i, i.ToString()));
            }
            // The first view and a camera view item showing the first camera are selected, so a
            // selection exists before any plug-in starts.
            client.ApplicationController.SelectedView = client.ApplicationController.Configuration.ViewGroupManager.Views[0];
            CameraContentType.CameraViewItem viewItem = new CameraContentType.CameraViewItem();
            viewItem.CameraId = client.ApplicationController.SystemInformation.ServerConfiguration.AllCameras[0].DeviceId;
            client.ApplicationController.SelectedViewItem = viewItem;

            KeyboardExtensionPluginBase[] extensions =
            {
                new VideoOS.RemoteClient.Plugin.AxisT8310.KeyboardExtensionPlugin(),
                new VideoOS.RemoteClient.Plugin.BoschIntuikey.KeyboardExtensionPlugin(),
                new VideoOS.RemoteClient.Plugin.PanasonicWVCU950.KeyboardExtensionPlugin(),
                new VideoOS.RemoteClient.Plugin.PelcoKBD300A.KeyboardExtensionPlugin()
            };
            // Extension plug-ins get the controller manager before any keyboard definition is
            // initialised.
            foreach (KeyboardExtensionPluginBase extension in extensions)
            {
                extension.Init(client);
            }

            PluginDefinition[] keyboards =
            {
                new VideoOS.Keyboards.AxisT8310Plugin.AxisT8310Definition(),
                new VideoOS.Keyboards.BoschIntuikeyPlugin.BoschIntuikeyPluginDefinition(),
                new VideoOS.Keyboards.PanasonicWVCU950Plugin.PanasonicWVCU950Definition(),
                new VideoOS.Keyboards.PelcoKBD300APlugin.PelcoKBD300ADefinition()
            };
            foreach (PluginDefinition keyboard in keyboards)
            {
                // Init runs first because a definition such as PanasonicWVCU950Definition fills
                // its BackgroundPlugins list there; before Init this loop would find that list
                // empty.
                keyboard.Init();
                keyboard.BackgroundPlugins.ForEach(background => background.Init());
            }

            Button optionsButton = new Button();
            optionsButton.Text = "Options...";
            optionsButton.AutoSize = true;
            optionsButton.Click += (sender, e) => ShowOptions(mainWindow, keyboards);
            mainWindow.Controls.Add(optionsButton);
            // The options dialog opens once by itself when the main window first appears and again
            // on each button click, and every opening builds new pages.
            mainWindow.Shown += (sender, e) => ShowOptions(mainWindow, keyboards);
            // Run blocks until the main window closes, so the shutdown loop below runs only then.
            Application.Run(mainWindow);

            foreach (PluginDefinition keyboard in keyboards)
            {
                // Background plug-ins are closed before their definition because
                // PanasonicWVCU950Definition.Close empties BackgroundPlugins, which would leave
                // nothing to close.
                keyboard.BackgroundPlugins.ForEach(background => background.Close());
                keyboard.Close();
            }
        }

        /// <summary>
        /// The options dialog: a page of each keyboard; OK saves every page, and both OK and Cancel
        /// close them.
        /// </summary>
        private static void ShowOptions(Form owner, IEnumerable<PluginDefinition> keyboards)
        {
            // The using block disposes the dialog, its tabs and the generated controls when it
            // ends.
            using (Form dialog = new Form())
            {
                dialog.Text = "Options";
                dialog.Width = 560;
                dialog.Height = 600;
                TabControl tabs = new TabControl();
                tabs.Dock = DockStyle.Fill;
                List<OptionsDialogPlugin> pages = new List<OptionsDialogPlugin>();
                foreach (PluginDefinition keyboard in keyboards)
                {
                    // Definitions fill this list in Init, so pages exist only because Main
                    // initialised the keyboards before the window was shown.
                    foreach (OptionsDialogPlugin page in keyboard.OptionsDialogPlugins)
                    {
                        // Each page's control is generated and placed on its tab before the page's
                        // Init runs.
                        OptionsDialogUserControl control = page.GenerateUserControl();
                        control.Dock = DockStyle.Fill;
                        TabPage tab = new TabPage(page.Name);
                        tab.Controls.Add(control);
                        tabs.TabPages.Add(tab);
                        page.Init();
                        pages.Add(page);
                    }
                }

                Button ok = new Button();
                ok.Text = "OK";
                ok.DialogResult = DialogResult.OK;
                Button cancel = new Button();
                cancel.Text = "Cancel";
                cancel.DialogResult = DialogResult.Cancel;
                FlowLayoutPanel buttons = new FlowLayoutPanel();
                buttons.FlowDirection = FlowDirection.RightToLeft;
                buttons.Dock = DockStyle.Bottom;
                buttons.Height = 35;
                // With right-to-left flow the first control added sits at the right edge, so
                // Cancel ends up to the right of OK.
                buttons.Controls.Add(cancel);
                buttons.Controls.Add(ok);
                dialog.Controls.Add(tabs);
                dialog.Controls.Add(buttons);
                // Enter activates OK and Escape activates Cancel.
                dialog.AcceptButton = ok;
                dialog.CancelButton = cancel;

                if (dialog.ShowDialog(owner) == DialogResult.OK)
                {
                    // Pages are saved only on OK; Cancel skips this step, so edits are not saved.
                    pages.ForEach(page => page.SaveChanges());
                }
                // Close runs on every page whichever button ended the dialog, including after a
                // save.
                pages.ForEach(page => page.Close());
            }
        }
    }
}
