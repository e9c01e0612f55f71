/*
 * Assembles the main menu bar. Helpers turn a resource name, a fallback text, a handler and a
 * shortcut into menu items. AddMenus fills each top-level menu by calling the per-group partial
 * methods in a fixed order, then removes separators left without items on both sides. The run
 * helpers at the end decide how a click reaches the document: WithActiveDocument skips the call
 * when no document is open, ApplyFunction and PerformDocumentWorkspaceAction go through it, and
 * PerformAppWorkspaceAction does not.
 */
using PaintDotNet.Actions;
using PaintDotNet.Controls;
using PaintDotNet.HistoryFunctions;
using PaintDotNet.HistoryMementos;
using PaintDotNet.Resources;
using System.Windows.Forms;

namespace PaintDotNet;

internal sealed partial class MainForm
{
    private static string GetText(string resourceName, string fallback)
    {
        // When the resource lookup returns null, the fallback text is used; either text may carry
        // & for the access key.
        return PdnResources.GetString(resourceName) ?? fallback;
    }

    private static ToolStripMenuItem Item(string resourceName, string fallback, Action onClick, Keys shortcut = Keys.None)
    {
        ToolStripMenuItem item = new(GetText(resourceName, fallback));
        item.Click += (_, _) => onClick();

        // Keys.None means no shortcut, so the property is left as it is.
        if (shortcut != Keys.None)
        {
            item.ShortcutKeys = shortcut;
        }

        return item;
    }

    private static ToolStripMenuItem Menu(string resourceName, string fallback, params ToolStripItem[] items)
    {
        ToolStripMenuItem menu = new(GetText(resourceName, fallback));
        menu.DropDownItems.AddRange(items);
        return menu;
    }

    partial void AddMenus(ToolStripItemCollection items)
    {
        // Items appear in the order of these calls. Separators between groups are added even when
        // a group adds nothing, and the loop below cleans those up.
        ToolStripMenuItem fileMenu = Menu("Menu.File.Text", "&File");
        AddFileDocumentItems(fileMenu.DropDownItems);
        AddSaveAllItem(fileMenu.DropDownItems);
        fileMenu.DropDownItems.Add(new ToolStripSeparator());
        AddAcquireItems(fileMenu.DropDownItems);
        AddPrintItem(fileMenu.DropDownItems);
        fileMenu.DropDownItems.Add(new ToolStripSeparator());
        // Close is the form's own method, so Exit closes the main window.
        fileMenu.DropDownItems.Add(Item("Menu.File.Exit.Text", "E&xit", Close));

        ToolStripMenuItem editMenu = Menu("Menu.Edit.Text", "&Edit");
        AddUndoRedoItems(editMenu.DropDownItems);
        editMenu.DropDownItems.Add(new ToolStripSeparator());
        AddCutCopyItems(editMenu.DropDownItems);
        AddCopySelectionItem(editMenu.DropDownItems);
        AddPasteItem(editMenu.DropDownItems);
        AddPasteInToNewLayerItem(editMenu.DropDownItems);
        editMenu.DropDownItems.Add(new ToolStripSeparator());
        AddEraseSelectionItem(editMenu.DropDownItems);
        AddSelectAllItem(editMenu.DropDownItems);
        AddDeselectItem(editMenu.DropDownItems);

        ToolStripMenuItem viewMenu = Menu("Menu.View.Text", "&View");
        AddViewMenuItems(viewMenu.DropDownItems);

        ToolStripMenuItem imageMenu = Menu("Menu.Image.Text", "&Image");
        AddCropToSelectionItem(imageMenu.DropDownItems);
        AddFlattenItem(imageMenu.DropDownItems);
        imageMenu.DropDownItems.Add(new ToolStripSeparator());
        AddImageSizeItems(imageMenu.DropDownItems);
        imageMenu.DropDownItems.Add(new ToolStripSeparator());
        AddColorProfileItem(imageMenu.DropDownItems);

        ToolStripMenuItem layersMenu = Menu("Menu.Layers.Text", "&Layers");
        AddLayerItems(layersMenu.DropDownItems);
        AddMergeLayerDownItem(layersMenu.DropDownItems);
        AddRotate180Item(layersMenu.DropDownItems);

        ToolStripMenuItem adjustmentsMenu = Menu("Menu.Adjustments.Text", "&Adjustments");
        ToolStripMenuItem effectsMenu = Menu("Menu.Effects.Text", "Effe&cts");
        // One call fills both Adjustments and Effects. The AddLayerRotateZoomItem call comes after
        // it, so its item lands last in the Layers menu, after the Rotate 180° item.
        AddEffectMenuItems(adjustmentsMenu.DropDownItems, effectsMenu.DropDownItems);
        AddLayerRotateZoomItem(layersMenu.DropDownItems);

        ToolStripMenuItem toolsMenu = Menu("Menu.Tools.Text", "&Tools");
        AddToolsMenuItems(toolsMenu);

        ToolStripMenuItem microscopyMenu = Menu("Menu.Microscopy.Text", "&Microscopy");
        AddMicroscopyToolItems(microscopyMenu.DropDownItems);
        microscopyMenu.DropDownItems.Add(new ToolStripSeparator());
        AddMicroscopyAnalysisItems(microscopyMenu.DropDownItems);

        ToolStripMenuItem settingsMenu = Menu("Menu.Settings.Text", "&Settings",
            Item("Menu.Settings.Settings.Text", "&Settings...", () => ShowSettingsDialog()));

        ToolStripMenuItem helpMenu = Menu("Menu.Help.Text", "&Help");
        AddHelpTopicsItem(helpMenu.DropDownItems);
        AddCheckForUpdatesItem(helpMenu.DropDownItems);
        AddHelpMenuItems(helpMenu.DropDownItems);

        // Runs over every top-level menu before they go onto the bar; menus without separators
        // pass through unchanged.
        foreach (ToolStripMenuItem menu in new[] { fileMenu, editMenu, viewMenu, imageMenu, layersMenu, adjustmentsMenu, effectsMenu, toolsMenu, microscopyMenu, settingsMenu, helpMenu })
        {
            RemoveExtraSeparators(menu.DropDownItems);
        }

        items.AddRange([fileMenu, editMenu, viewMenu, imageMenu, layersMenu, adjustmentsMenu, effectsMenu, toolsMenu, microscopyMenu, settingsMenu, helpMenu]);
    }

    /// <summary>
    /// Takes out the separators that separate nothing (first, last, or next to another), which
    /// are left where a group of items is not in the build yet.
    /// </summary>
    internal static void RemoveExtraSeparators(ToolStripItemCollection items)
    {
        // Walking from the end, a removal only shifts items already visited. items.Count - 1 is
        // read again after each removal, so a separator that has just become last is caught.
        // Example: [Sep, A, Sep, Sep, B, Sep] loses index 5 (last), then index 3 (after a
        // separator), keeps index 2, and loses index 0 (first), leaving [A, Sep, B]. A list of
        // only separators ends empty.
        for (int i = items.Count - 1; i >= 0; --i)
        {
            if (items[i] is ToolStripSeparator
                && (i == 0 || i == items.Count - 1 || items[i - 1] is ToolStripSeparator))
            {
                items.RemoveAt(i);
            }
        }
    }

    // The items stand in files of their own, one for each job or group of jobs that build together
    // (MainForm.Menus.File.cs, MainForm.Menus.Edit.History.cs, ...), each built as soon as the
    // actions or functions it starts are; until then the item is not in its menu.
    partial void AddFileDocumentItems(ToolStripItemCollection items);
    partial void AddSaveAllItem(ToolStripItemCollection items);
    partial void AddAcquireItems(ToolStripItemCollection items);
    partial void AddPrintItem(ToolStripItemCollection items);
    partial void AddUndoRedoItems(ToolStripItemCollection items);
    partial void AddCutCopyItems(ToolStripItemCollection items);
    partial void AddCopySelectionItem(ToolStripItemCollection items);
    partial void AddPasteInToNewLayerItem(ToolStripItemCollection items);
    partial void AddPasteItem(ToolStripItemCollection items);
    partial void AddEraseSelectionItem(ToolStripItemCollection items);
    partial void AddDeselectItem(ToolStripItemCollection items);
    partial void AddImageSizeItems(ToolStripItemCollection items);
    partial void AddLayerItems(ToolStripItemCollection items);

    partial void AddLayerRotateZoomItem(ToolStripItemCollection items);
    partial void AddSelectAllItem(ToolStripItemCollection items);
    partial void AddViewMenuItems(ToolStripItemCollection items);
    partial void AddCropToSelectionItem(ToolStripItemCollection items);
    partial void AddFlattenItem(ToolStripItemCollection items);
    partial void AddColorProfileItem(ToolStripItemCollection items);
    partial void AddMergeLayerDownItem(ToolStripItemCollection items);
    partial void AddRotate180Item(ToolStripItemCollection items);
    partial void AddEffectMenuItems(ToolStripItemCollection adjustmentsItems, ToolStripItemCollection effectsItems);
    partial void AddHelpMenuItems(ToolStripItemCollection items);
    partial void AddMicroscopyToolItems(ToolStripItemCollection items);
    partial void AddMicroscopyAnalysisItems(ToolStripItemCollection items);
    partial void AddHelpTopicsItem(ToolStripItemCollection items);
    partial void AddCheckForUpdatesItem(ToolStripItemCollection items);
    partial void AddToolsMenuItems(ToolStripMenuItem toolsMenu);

    /// <summary>
    /// The action runs only when there is an active workspace and it has a document; otherwise the
    /// click does nothing and reports nothing.
    /// </summary>
    private void WithActiveDocument(Action<DocumentWorkspace> action)
    {
        DocumentWorkspace? docWorkspace = this.AppWorkspace.ActiveDocumentWorkspace;

        if (docWorkspace?.Document is not null)
        {
            action(docWorkspace);
        }
    }

    /// <summary>
    /// The function is constructed by the caller before this check, so it exists even when no
    /// document is open; it is then simply not applied.
    /// </summary>
    private void ApplyFunction(HistoryFunction function)
    {
        WithActiveDocument(dw => dw.ApplyFunction(function));
    }

    private void PerformAppWorkspaceAction(AppWorkspaceAction action)
    {
        // No document check here: the action gets the whole application workspace and runs even
        // with no document open.
        action.PerformAction(this.AppWorkspace);
    }

    /// <summary>
    /// Runs the action on the active document, with the tool taken off unless the action keeps it,
    /// and pushes onto the history what the action records.
    /// </summary>
    private void PerformDocumentWorkspaceAction(DocumentWorkspaceAction action)
    {
        // When the action's flags include KeepToolActive the using gets null, which C# allows and
        // then disposes nothing; otherwise the tool stays off until the lambda ends.
        WithActiveDocument(dw =>
        {
            using PushNullToolMode? pushNullToolMode = action.ActionFlags.HasFlag(ActionFlags.KeepToolActive)
                ? null
                : new PushNullToolMode(dw);

            HistoryMemento? memento = action.PerformAction(dw);

            // A null memento leaves the history alone. The push happens before PushNullToolMode is
            // disposed at the end of the lambda.
            if (memento is not null)
            {
                dw.History.PushNewMemento(memento);
            }
        });
    }

    /// <summary>
    /// Shows the settings dialog (MainForm.Settings.cs).
    /// </summary>
    partial void ShowSettingsDialog();
}
