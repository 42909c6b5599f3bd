/*
 * Switches the globally selected window to another view, chosen by numeric view shortcut. Execute
 * works out the target in Global.SelectedViewNr from the key's number, or from one step above or
 * below the current view's shortcut, then looks the view up across all views and selects it. The
 * counter is shared through Global. It is reset whenever the window's selected view differs from
 * the one this instance last recorded, which happens after each successful switch.
 */
using System;
using VideoOS.RemoteClient.Application.Actions;
using VideoOS.RemoteClient.Application.Controllers;
using VideoOS.RemoteClient.Application.Data.Configuration;
using VideoOS.RemoteClient.Application.Data.ContentTypes.CameraContentType;
using VideoOS.Keyboards.KeyboardPluginBase.ConfigBase;

namespace VideoOS.Keyboards.KeyboardPluginBase.Actions
{
    public abstract class SelectMonitorActionBase : KeyboardActionBase
    {
        private SelectMonTypes _type;
        private View _selectedView;

        private void Reset()
        {
            Global.SelectedViewNr = -1;
        }

        public override string DisplayName
        {
            get
            {
                string name = string.Empty;
                switch (_type)
                {
                    case SelectMonTypes.SelectMon:
                        name = StringResources.SelectMonDisplayName;
                        break;
                    case SelectMonTypes.NextMon:
                        name = StringResources.SelectNextMonDisplayName;
                        break;
                    case SelectMonTypes.PreviousMon:
                        name = StringResources.SelectPreviousMonDisplayName;
                        break;
                }
                return name;
            }
        }

        private int FindSelectedViewShortcut()
        {
            // Returns -2 when there is no selected view or no numeric shortcut, so Next yields -1
            // and Previous -3, and Execute ignores both. A start value of -1 would instead let
            // Next pick shortcut 0.
            int shortcut = -2;
            ControllerManager controllerMgr = ControllerManager.MultiWindowController.GetGlobalSelectedWindowControllerManager();
            View selectedView = controllerMgr.ApplicationController.SelectedView; 

            if (null == selectedView)
                return shortcut;

            Logger.LogDebug(string.Format("Current View(Name: {0}; Shortcut: {1};) ", selectedView.FullDisplayName, selectedView.Shortcut ?? string.Empty));
            if (!string.IsNullOrEmpty(selectedView.Shortcut))
            {
                try
                {
                    // Convert.ToInt32 accepts forms such as "04"; a parse failure falls into the
                    // empty catch and keeps -2.
                    shortcut = Convert.ToInt32(selectedView.Shortcut);
                }
                catch { }
            }

            return shortcut;
        }

        private View FindView(int shortcut)
        {
            //Iterate all the view(no group) and find view by shorcut
            //useful in SelectViewAction or NextView or PreviousView
            foreach (View view in ControllerManager.ApplicationController.Configuration.ViewGroupManager.GetAllViews())
            {
                // The view's shortcut is trimmed but not parsed before comparing, so " 4 " matches
                // 4 while "04" does not; the first match in GetAllViews order wins.
                if (null != view.Shortcut && shortcut.ToString() == view.Shortcut.Trim())
                    return view;
            }

            return null;
        }

        internal void SelectView(View view)
        {
            ControllerManager controllerMgr = ControllerManager.MultiWindowController.GetGlobalSelectedWindowControllerManager();

            // Assigning the view that is already selected is skipped, so a repeated key press does
            // not reselect it.
            if (null != view && view != controllerMgr.ApplicationController.SelectedView)
            {
                Logger.LogDebug(string.Format("Invoke SelectViewAction action(view.FullDisplayName : {0};) ", view.FullDisplayName));
                controllerMgr.ApplicationController.SelectedView = view;
            }
        }

        protected void Execute(KeyCommandBase command, ConfigurationBase config)
        {
            if (null == ControllerManager.ApplicationController.Configuration)
                return;

            ControllerManager controllerMgr = ControllerManager.MultiWindowController.GetGlobalSelectedWindowControllerManager();

            // After a successful switch, the selected view no longer matches _selectedView, so the
            // next call resets the counter and steps from the new view's own shortcut. Example: on
            // view 3, Next selects view 4; the next Next resets, reads 4 and targets 5.
            if (_selectedView != controllerMgr.ApplicationController.SelectedView)
            {
                Reset();
                _selectedView = controllerMgr.ApplicationController.SelectedView;
            }

            if (SelectMonTypes.NextMon == _type)
                Global.SelectedViewNr = (Global.SelectedViewNr < 0) ? FindSelectedViewShortcut() + 1 : Global.SelectedViewNr + 1;
            else if (SelectMonTypes.PreviousMon == _type)
                Global.SelectedViewNr = (Global.SelectedViewNr < 0) ? FindSelectedViewShortcut() - 1 : Global.SelectedViewNr - 1;
            else
                Global.SelectedViewNr = (int)command.KeyInfo.Number;

            Logger.LogDebug(string.Format("select view by shortcut: {0};) ", Global.SelectedViewNr));
            if (Global.SelectedViewNr > -1)
            {
                // When no view has that shortcut, the counter keeps the value and the view stays
                // the same, so a later Next or Previous continues from it.
                View view = FindView(Global.SelectedViewNr);
                if (null != view)
                {
                    Logger.LogDebug(string.Format("Select View(Name: {0}; Shortcut: {1};) ", view.FullDisplayName, view.Shortcut));
                    SelectView(view);
                }
            }
            else
            {
                Logger.LogDebug("SelectMonitorActionBase.Execute: Action ignored! No shortcuts or no view selected");
            }
        }

        protected SelectMonitorActionBase(string guidId, SelectMonTypes type) : base(guidId)
        {
            _type = type;
        }
    }
}
