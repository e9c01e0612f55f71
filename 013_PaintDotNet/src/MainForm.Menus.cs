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
        return PdnResources.GetString(resourceName) ?? fallback;
    }

    private static ToolStripMenuItem Item(string resourceName, string fallback, Action onClick, Keys shortcut = Keys.None)
    {
        ToolStripMenuItem item = new(GetText(resourceName, fallback));
        item.Click += (_, _) => onClick();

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
        ToolStripMenuItem fileMenu = Menu("Menu.File.Text", "&File");
        AddFileMenuItems(fileMenu.DropDownItems);
        fileMenu.DropDownItems.Add(new ToolStripSeparator());
        fileMenu.DropDownItems.Add(Item("Menu.File.Exit.Text", "E&xit", Close));

        ToolStripMenuItem editMenu = Menu("Menu.Edit.Text", "&Edit");
        AddEditMenuItems(editMenu.DropDownItems);

        ToolStripMenuItem viewMenu = Menu("Menu.View.Text", "&View");
        AddViewMenuItems(viewMenu.DropDownItems);

        ToolStripMenuItem imageMenu = Menu("Menu.Image.Text", "&Image");
        AddImageMenuItems(imageMenu.DropDownItems);

        ToolStripMenuItem layersMenu = Menu("Menu.Layers.Text", "&Layers");
        AddLayersMenuItems(layersMenu.DropDownItems);

        ToolStripMenuItem settingsMenu = Menu("Menu.Settings.Text", "&Settings",
            Item("Menu.Settings.Settings.Text", "&Settings...", () => ShowSettingsDialog()));

        ToolStripMenuItem helpMenu = Menu("Menu.Help.Text", "&Help");
        AddHelpMenuItems(helpMenu.DropDownItems);

        items.AddRange([fileMenu, editMenu, viewMenu, imageMenu, layersMenu, settingsMenu, helpMenu]);
    }

    // The items of each menu stand in a file of their own (MainForm.Menus.File.cs, ...), each
    // built as soon as the actions it starts are.
    partial void AddFileMenuItems(ToolStripItemCollection items);
    partial void AddEditMenuItems(ToolStripItemCollection items);
    partial void AddViewMenuItems(ToolStripItemCollection items);
    partial void AddImageMenuItems(ToolStripItemCollection items);
    partial void AddLayersMenuItems(ToolStripItemCollection items);
    partial void AddHelpMenuItems(ToolStripItemCollection items);

    private void WithActiveDocument(Action<DocumentWorkspace> action)
    {
        DocumentWorkspace? docWorkspace = this.AppWorkspace.ActiveDocumentWorkspace;

        if (docWorkspace?.Document is not null)
        {
            action(docWorkspace);
        }
    }

    private void ApplyFunction(HistoryFunction function)
    {
        WithActiveDocument(dw => dw.ApplyFunction(function));
    }

    private void PerformAppWorkspaceAction(AppWorkspaceAction action)
    {
        action.PerformAction(this.AppWorkspace);
    }

    /// <summary>
    /// Runs the action on the active document, with the tool taken off unless the action keeps it,
    /// and pushes onto the history what the action records.
    /// </summary>
    private void PerformDocumentWorkspaceAction(DocumentWorkspaceAction action)
    {
        WithActiveDocument(dw =>
        {
            using PushNullToolMode? pushNullToolMode = action.ActionFlags.HasFlag(ActionFlags.KeepToolActive)
                ? null
                : new PushNullToolMode(dw);

            HistoryMemento? memento = action.PerformAction(dw);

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
