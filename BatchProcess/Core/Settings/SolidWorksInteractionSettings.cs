/*
 * Saves twelve SolidWorks user preferences and replaces them with fixed values while a batch runs,
 * then puts the saved values back. DisableInteraction reads each preference into a private field
 * before overwriting it. RestoreInteraction writes the same fields back under the same IDs and
 * also sets UserControl to true. The fields are the only snapshot, so one instance must see
 * DisableInteraction before RestoreInteraction; restoring first would write the fields' defaults,
 * false and 0.
 */
using SolidWorks.Interop.sldworks;
using SolidWorks.Interop.swconst;
using SolidWorksTools;

namespace BatchProcess.Core.Settings
{
    internal class SolidWorksInteractionSettings
    {
        private bool ShowErrorsOnEveryRebuild;

        private bool WarnBeforeSavingDocumentsWithUpdateErrors;

        private int WhenRebuildErrorOccurs;

        private bool ShowSheetFormatDialogOnAddNewSheet;

        private bool PromptToCloseSketch;

        private bool AutomaticallyLoadComponentsLightweight;

        private bool AlwaysResolveSubAssemblies;

        private int ResolveLightweightComponents;

        private bool PromptBeforeChangingMateAlignmentOnEdit;

        private bool UseLargeAssemblyMode;

        private bool DontPromptToSaveReadOnly;

        private int UpdateOutOfDateLinkedDesignTables;

        /// <summary>
        /// Each ID here must match its read in DisableInteraction and use the same call kind,
        /// toggle or integer, or a preference would be restored from the wrong field.
        /// </summary>
        public void RestoreInteraction(SldWorks swApp)
        {
            // UserControl is set to true on every restore, whatever it was before;
            // DisableInteraction neither reads nor changes it.
            swApp.UserControl = true;
            swApp.SetUserPreferenceToggle(77, ShowErrorsOnEveryRebuild);
            swApp.SetUserPreferenceToggle(329, WarnBeforeSavingDocumentsWithUpdateErrors);
            swApp.SetUserPreferenceIntegerValue(306, WhenRebuildErrorOccurs);
            swApp.SetUserPreferenceToggle(353, ShowSheetFormatDialogOnAddNewSheet);
            swApp.SetUserPreferenceToggle(96, PromptToCloseSketch);
            swApp.SetUserPreferenceToggle(25, AutomaticallyLoadComponentsLightweight);
            swApp.SetUserPreferenceToggle(333, AlwaysResolveSubAssemblies);
            swApp.SetUserPreferenceIntegerValue(4, ResolveLightweightComponents);
            swApp.SetUserPreferenceToggle(368, PromptBeforeChangingMateAlignmentOnEdit);
            swApp.SetUserPreferenceToggle(297, UseLargeAssemblyMode);
            swApp.SetUserPreferenceToggle(15, DontPromptToSaveReadOnly);
            swApp.SetUserPreferenceIntegerValue(214, UpdateOutOfDateLinkedDesignTables);
        }

        /// <summary>
        /// Resets the users preferences for when Solidworks UI needs to happen, basically this stops most of it.
        /// </summary>
        public void DisableInteraction(SldWorks swApp)
        {
            // All current values are captured before any is changed. Calling this twice without a
            // restore in between would overwrite the snapshot with the batch values.
            ShowErrorsOnEveryRebuild = swApp.GetUserPreferenceToggle(77);
            WarnBeforeSavingDocumentsWithUpdateErrors = swApp.GetUserPreferenceToggle(329);
            WhenRebuildErrorOccurs = swApp.GetUserPreferenceIntegerValue(306);
            ShowSheetFormatDialogOnAddNewSheet = swApp.GetUserPreferenceToggle(353);
            PromptToCloseSketch = swApp.GetUserPreferenceToggle(96);
            AutomaticallyLoadComponentsLightweight = swApp.GetUserPreferenceToggle(25);
            AlwaysResolveSubAssemblies = swApp.GetUserPreferenceToggle(333);
            ResolveLightweightComponents = swApp.GetUserPreferenceIntegerValue(4);
            PromptBeforeChangingMateAlignmentOnEdit = swApp.GetUserPreferenceToggle(368);
            UseLargeAssemblyMode = swApp.GetUserPreferenceToggle(297);
            DontPromptToSaveReadOnly = swApp.GetUserPreferenceToggle(15);
            UpdateOutOfDateLinkedDesignTables = swApp.GetUserPreferenceIntegerValue(214);

            // Batch values: nine toggles and three integer preferences, written under the same IDs
            // that were just read.
            swApp.SetUserPreferenceToggle(77, false);
            swApp.SetUserPreferenceToggle(329, false);
            swApp.SetUserPreferenceIntegerValue(306, 2);
            swApp.SetUserPreferenceToggle(353, false);
            swApp.SetUserPreferenceToggle(96, false);
            swApp.SetUserPreferenceToggle(25, false);
            swApp.SetUserPreferenceToggle(333, true);
            swApp.SetUserPreferenceIntegerValue(4, 1);
            swApp.SetUserPreferenceToggle(368, false);
            swApp.SetUserPreferenceToggle(297, false);
            swApp.SetUserPreferenceToggle(15, true);
            swApp.SetUserPreferenceIntegerValue(214, 1);
        }
    }
}
