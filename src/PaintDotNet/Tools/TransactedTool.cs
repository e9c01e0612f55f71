using PaintDotNet.Controls;
using PaintDotNet.HistoryMementos;
using PaintDotNet.Resources;
using PaintDotNet.Settings;
using PaintDotNet.Settings.App;
using System;
using System.Collections.Generic;
using System.Linq;

namespace PaintDotNet.Tools;

/// <summary>
/// A tool whose work is a transaction over changes (TChanges): idle until a drawing begins, drawing
/// while its drawing agent (the pointer, say) feeds it new changes, dirty once the drawing ended
/// with its changes kept but not yet in the history, and idle again once they are committed (one
/// history step, made by OnCommitChanges) or cancelled. Each assignment of the changes raises
/// OnChangesChanged, so a tool redraws what they touch. While dirty, the kept changes may be edited
/// (an editing agent's transaction; each ended edit is a history step). A tool taken off while
/// drawing, editing or dirty commits what it has.
/// </summary>
internal abstract class TransactedTool<TTool, TChanges>
    : Tool
    where TTool : TransactedTool<TTool, TChanges>
    where TChanges : TransactedToolChanges<TChanges, TTool>
{
    private readonly string toolBarImageResName;
    private TransactedToolState state;
    private TChanges? changes;
    private TChanges? changesBeforeDrawing;
    private DrawingToken? drawingToken;
    private TransactedToolDrawingAgent<TChanges>? drawingAgent;
    private EditingToken? editingToken;
    private TransactedToolEditingAgent<TChanges>? editingAgent;
    private TChanges? changesBeforeEditing;
    private bool isCommitting;
    private HistoryMemento? beforeDrawingHistoryMemento;

    protected TransactedTool(
        DocumentWorkspace docWorkspace,
        string toolBarImageResName,
        string name,
        string helpText,
        char hotKey,
        bool skipIfActiveOnHotKey,
        ToolBarConfigItems toolBarConfigItems,
        bool hasUI)
        : base(docWorkspace)
    {
        ArgumentNullException.ThrowIfNull(toolBarImageResName);
        ArgumentNullException.ThrowIfNull(name);
        this.toolBarImageResName = toolBarImageResName;
        this.Name = name;
        this.HelpText = helpText;
        this.HotKey = hotKey;
        this.SkipIfActiveOnHotKey = skipIfActiveOnHotKey;
        this.ToolBarConfigItems = toolBarConfigItems;
        this.HasUI = hasUI;
    }

    public string Name { get; }

    public string HelpText { get; }

    public char HotKey { get; }

    public bool SkipIfActiveOnHotKey { get; }

    public ToolBarConfigItems ToolBarConfigItems { get; }

    public bool HasUI { get; }

    public ImageResource Image => UIImageResource.Get(this.toolBarImageResName).ImageResource;

    /// <summary>
    /// The description of this tool (no large image), as a tool list holds it.
    /// </summary>
    public ToolInfo Info => new ToolInfo(
        this.Name,
        this.HelpText,
        this.toolBarImageResName,
        null,
        this.HotKey,
        this.SkipIfActiveOnHotKey,
        GetType());

    public AppSettings.ToolsSection ToolSettings => AppSettings.Instance.Tools;

    public Selection Selection => this.DocumentWorkspace.Selection;

    public Layer ActiveLayer => this.DocumentWorkspace.ActiveLayer;

    public int ActiveLayerIndex => this.DocumentWorkspace.ActiveLayerIndex;

    #region Status
    /// <summary>
    /// What the status bar shows for the tool: an image and a text.
    /// </summary>
    public void GetStatus(out ScaledResource<System.Drawing.Image>? image, out string? text)
    {
        OnGetStatus(out image, out text);
    }

    /// <summary>
    /// By default the tool's own image and its help text.
    /// </summary>
    protected virtual void OnGetStatus(out ScaledResource<System.Drawing.Image>? image, out string? text)
    {
        image = UIImageResource.Get(this.toolBarImageResName).ScaledImage;
        text = this.HelpText;
    }
    #endregion

    #region State
    public TransactedToolState State => this.state;

    protected bool IsCommitting => this.isCommitting;

    /// <summary>
    /// Throws unless the tool is in the given state.
    /// </summary>
    public void VerifyState(TransactedToolState expectedState)
    {
        if (this.state != expectedState)
        {
            throw new InvalidOperationException($"{GetType().Name} is {this.state}, expected {expectedState}");
        }
    }

    private void SetState(TransactedToolState newState)
    {
        TransactedToolState oldState = this.state;

        if (oldState != newState)
        {
            this.state = newState;
            OnStateChanged(oldState, newState);
        }
    }

    protected virtual void OnStateChanged(TransactedToolState oldValue, TransactedToolState newValue)
    {
    }
    #endregion

    #region Changes
    /// <summary>
    /// The changes of the transaction in progress (null when idle).
    /// </summary>
    public TChanges? Changes => this.changes;

    private void SetChanges(TChanges? newChanges)
    {
        TChanges? oldChanges = this.changes;

        if (ReferenceEquals(oldChanges, newChanges))
        {
            return;
        }

        this.changes = newChanges;
        OnChangesChanged(oldChanges!, newChanges!);
    }

    protected virtual void OnChangesChanged(TChanges oldChanges, TChanges newChanges)
    {
    }
    #endregion

    #region Drawing settings
    /// <summary>
    /// The settings whose values the tool's changes carry (DrawingSettingsValues): changing one of
    /// them later does not reach changes already made.
    /// </summary>
    protected virtual IEnumerable<Setting> OnGetDrawingSettings()
    {
        return [];
    }

    /// <summary>
    /// The current values of the drawing settings, by setting path.
    /// </summary>
    public IReadOnlyDictionary<string, object> DrawingSettingsValues
    {
        get
        {
            Dictionary<string, object> values = new(StringComparer.Ordinal);

            foreach (Setting setting in OnGetDrawingSettings())
            {
                values[setting.Path] = setting.Value!;
            }

            return values;
        }
    }
    #endregion

    #region Drawing
    /// <summary>
    /// Starts drawing with the given changes; the agent is handed the token through which it
    /// updates, ends, commits or cancels them.
    /// </summary>
    protected void BeginDrawing(TransactedToolDrawingAgent<TChanges> agent, TChanges changes)
    {
        BeginDrawing(agent, changes, null);
    }

    /// <summary>
    /// As BeginDrawing(agent, changes), with the history step of what the caller changed just
    /// before (the selection a paste replaces, say): it joins the step the ended drawing makes,
    /// ahead of it, and is undone at once if the drawing is cancelled.
    /// </summary>
    protected void BeginDrawing(TransactedToolDrawingAgent<TChanges> agent, TChanges changes, HistoryMemento? beforeDrawingHistoryMemento)
    {
        ArgumentNullException.ThrowIfNull(agent);
        ArgumentNullException.ThrowIfNull(changes);
        VerifyState(TransactedToolState.Idle);
        this.beforeDrawingHistoryMemento = beforeDrawingHistoryMemento;

        this.changesBeforeDrawing = this.changes;
        DrawingToken token = new DrawingToken(this);
        this.drawingToken = token;
        this.drawingAgent = agent;
        SetState(TransactedToolState.Drawing);
        SetChanges(changes);
        agent.Begin(token);
    }

    /// <summary>
    /// Asks the agent that is drawing to cancel (its CancelRequested listeners may answer instead).
    /// </summary>
    protected void RequestCancelDrawing()
    {
        this.drawingAgent?.RequestCancel();
    }

    /// <summary>
    /// Asks the agent that is drawing to end (its EndRequested listeners may answer instead).
    /// </summary>
    protected void RequestEndDrawing()
    {
        this.drawingAgent?.RequestEnd();
    }

    private void EndDrawing(DrawingToken token)
    {
        VerifyDrawingToken(token);
        OnEndingDrawing();
        TChanges? oldChanges = this.changesBeforeDrawing;
        this.drawingToken = null;
        this.drawingAgent = null;
        this.changesBeforeDrawing = null;
        SetState(TransactedToolState.Dirty);

        // The ended drawing is a history step of its own, ahead of the commit's: undoing it takes
        // the changes away (the tool idle again), with the step made just before it.
        string? name = OnGetHistoryMementoNameForChanges(oldChanges, this.changes);
        HistoryMemento drawingHmi = new TransactedToolChangesHistoryMemento<TTool, TChanges>(this.DocumentWorkspace, name ?? this.Name, this.Image, oldChanges);

        if (this.beforeDrawingHistoryMemento is HistoryMemento beforeHmi)
        {
            this.beforeDrawingHistoryMemento = null;
            drawingHmi = new CompoundHistoryMemento(drawingHmi.Name, drawingHmi.Image, [beforeHmi, drawingHmi]);
        }

        this.DocumentWorkspace.History.PushNewMemento(drawingHmi);
    }

    private void CancelDrawing(DrawingToken token)
    {
        VerifyDrawingToken(token);
        OnCancelingDrawing();
        this.drawingToken = null;
        this.drawingAgent = null;
        TChanges? restoreChanges = this.changesBeforeDrawing;
        this.changesBeforeDrawing = null;
        SetChanges(restoreChanges);
        SetState(restoreChanges is null ? TransactedToolState.Idle : TransactedToolState.Dirty);

        if (restoreChanges is null && this.beforeDrawingHistoryMemento is HistoryMemento beforeHmi)
        {
            this.beforeDrawingHistoryMemento = null;
            beforeHmi.PerformUndo(null!);
        }
    }

    /// <summary>
    /// The drawing in progress is about to end (the tool is still drawing, with its changes).
    /// </summary>
    protected virtual void OnEndingDrawing()
    {
    }

    /// <summary>
    /// The drawing in progress is about to be cancelled (the tool is still drawing).
    /// </summary>
    protected virtual void OnCancelingDrawing()
    {
    }

    private void VerifyDrawingToken(DrawingToken token)
    {
        VerifyState(TransactedToolState.Drawing);

        if (!ReferenceEquals(this.drawingToken, token))
        {
            throw new InvalidOperationException("The token is not the tool's current drawing token");
        }
    }
    #endregion

    #region Editing
    /// <summary>
    /// The changes as they were when the editing in progress began (null when not editing).
    /// </summary>
    protected TChanges? ChangesBeforeEditing => this.changesBeforeEditing;

    /// <summary>
    /// Starts editing the kept changes; the agent is handed the token through which it updates,
    /// ends or cancels the editing. Ending it leaves the tool dirty with the edited changes, and
    /// puts a step into the history that goes back to the changes before (named by
    /// OnGetHistoryMementoNameForChanges); cancelling puts the changes before back.
    /// </summary>
    protected void BeginEditing(TransactedToolEditingAgent<TChanges> agent)
    {
        ArgumentNullException.ThrowIfNull(agent);
        VerifyState(TransactedToolState.Dirty);

        EditingToken token = new EditingToken(this);
        this.editingToken = token;
        this.editingAgent = agent;
        this.changesBeforeEditing = this.changes;
        SetState(TransactedToolState.Editing);
        agent.Begin(token);
    }

    /// <summary>
    /// Asks the agent that is editing to cancel (its CancelRequested listeners may answer instead).
    /// </summary>
    protected void RequestCancelEditing()
    {
        this.editingAgent?.RequestCancel();
    }

    /// <summary>
    /// Asks the agent that is editing to end (its EndRequested listeners may answer instead).
    /// </summary>
    protected void RequestEndEditing()
    {
        this.editingAgent?.RequestEnd();
    }

    private void EndEditing(EditingToken token)
    {
        VerifyEditingToken(token);
        OnEndingEditing();
        TChanges oldChanges = this.changesBeforeEditing!;
        TChanges newChanges = this.changes!;
        ClearEditing();
        SetState(TransactedToolState.Dirty);

        if (!oldChanges.Equals(newChanges))
        {
            string? name = OnGetHistoryMementoNameForChanges(oldChanges, newChanges);
            this.DocumentWorkspace.History.PushNewMemento(
                new TransactedToolChangesHistoryMemento<TTool, TChanges>(this.DocumentWorkspace, name ?? this.Name, this.Image, oldChanges));
        }
    }

    private void CancelEditing(EditingToken token)
    {
        VerifyEditingToken(token);
        OnCancelingEditing();
        TChanges restoreChanges = this.changesBeforeEditing!;
        ClearEditing();
        SetChanges(restoreChanges);
        SetState(TransactedToolState.Dirty);
    }

    /// <summary>
    /// The editing in progress is about to end (the tool is still editing, with the edited changes).
    /// </summary>
    protected virtual void OnEndingEditing()
    {
    }

    /// <summary>
    /// The editing in progress is about to be cancelled (the tool is still editing).
    /// </summary>
    protected virtual void OnCancelingEditing()
    {
    }

    private void ClearEditing()
    {
        this.editingToken = null;
        this.editingAgent = null;
        this.changesBeforeEditing = null;
    }

    private void VerifyEditingToken(EditingToken token)
    {
        VerifyState(TransactedToolState.Editing);

        if (!ReferenceEquals(this.editingToken, token))
        {
            throw new InvalidOperationException("The token is not the tool's current editing token");
        }
    }

    /// <summary>
    /// Puts other changes in place of the kept ones (undoing or redoing an edit or a drawing); the
    /// tool must be dirty, or idle when it has none. None (null) leave it idle. Returns the changes
    /// replaced.
    /// </summary>
    internal TChanges? ExchangeDirtyChanges(TChanges? changes)
    {
        VerifyState(this.changes is null ? TransactedToolState.Idle : TransactedToolState.Dirty);
        TChanges? oldChanges = this.changes;
        SetChanges(changes);
        SetState(changes is null ? TransactedToolState.Idle : TransactedToolState.Dirty);
        return oldChanges;
    }
    #endregion

    #region Commit
    /// <summary>
    /// Puts the kept changes into the history and makes the tool idle. The step pushed undoes the
    /// commit (the step OnCommitChanges made) and gives the changes back to the tool, which is then
    /// dirty again; redoing it commits them again. Nothing is pushed when OnCommitChanges makes no
    /// step.
    /// </summary>
    protected void CommitChanges()
    {
        VerifyState(TransactedToolState.Dirty);

        TChanges commitChanges = this.changes!;
        HistoryMemento? commitHmi = CommitChangesInner(commitChanges);

        if (commitHmi is not null)
        {
            this.DocumentWorkspace.History.PushNewMemento(
                new TransactedToolUndoCommitHistoryMemento<TTool, TChanges>(this.DocumentWorkspace, commitChanges, commitHmi));
        }
    }

    /// <summary>
    /// Commits the given changes (the tool's, while it is dirty): makes the step OnCommitChanges
    /// makes, clears the changes and makes the tool idle. Returns the step, null for none.
    /// </summary>
    internal HistoryMemento? CommitChangesInner(TChanges changes)
    {
        ArgumentNullException.ThrowIfNull(changes);
        VerifyState(TransactedToolState.Dirty);

        this.isCommitting = true;

        try
        {
            HistoryMemento? commitHmi = OnCommitChanges(changes);
            changes.OnHistoryMementoFlushed();
            SetChanges(null);
            SetState(TransactedToolState.Idle);
            return commitHmi;
        }
        finally
        {
            this.isCommitting = false;
        }
    }

    /// <summary>
    /// Gives committed changes back to the idle tool (undoing their commit), which is then dirty.
    /// </summary>
    internal void RestoreCommittedChanges(TChanges changes)
    {
        ArgumentNullException.ThrowIfNull(changes);
        VerifyState(TransactedToolState.Idle);
        SetState(TransactedToolState.Dirty);
        SetChanges(changes);
    }

    /// <summary>
    /// The history step that makes the changes part of the document; null for none.
    /// </summary>
    protected abstract HistoryMemento? OnCommitChanges(TChanges changes);

    /// <summary>
    /// The name of a history step that goes from the old changes to the new ones.
    /// </summary>
    protected virtual string? OnGetHistoryMementoNameForChanges(TChanges? oldChanges, TChanges? newChanges)
    {
        return this.Name;
    }
    #endregion

    #region Activation
    protected sealed override void OnActivate()
    {
        SetState(TransactedToolState.Idle);
        this.Selection.Changed += OnSelectionChangedHandler;
        OnActivated();
    }

    private void OnSelectionChangedHandler(object? sender, EventArgs e)
    {
        OnSelectionChanged();
    }

    /// <summary>
    /// The document's selection changed while the tool is active.
    /// </summary>
    protected virtual void OnSelectionChanged()
    {
    }

    protected sealed override void OnDeactivate()
    {
        OnDeactivating();

        // Whatever the user drew stays: a drawing or an editing in progress is ended and the
        // changes committed.
        this.drawingToken?.End();
        this.editingToken?.End();

        if (this.state == TransactedToolState.Dirty)
        {
            CommitChanges();
        }

        this.Selection.Changed -= OnSelectionChangedHandler;
        SetState(TransactedToolState.Inactive);
        OnDeactivated();
    }

    protected virtual void OnActivated()
    {
    }

    protected virtual void OnDeactivating()
    {
    }

    protected virtual void OnDeactivated()
    {
    }
    #endregion

    private sealed class EditingToken
        : TransactedToolEditingToken<TChanges>
    {
        private readonly TransactedTool<TTool, TChanges> tool;

        public EditingToken(TransactedTool<TTool, TChanges> tool)
        {
            this.tool = tool;
        }

        protected override TChanges OnGetChanges()
        {
            return this.tool.changes!;
        }

        protected override void OnSetChanges(TChanges newChanges)
        {
            ArgumentNullException.ThrowIfNull(newChanges);
            this.tool.VerifyEditingToken(this);
            this.tool.SetChanges(newChanges);
        }

        protected override void OnEnd()
        {
            this.tool.EndEditing(this);
        }

        protected override void OnCancel()
        {
            this.tool.CancelEditing(this);
        }
    }

    private sealed class DrawingToken
        : TransactedToolDrawingToken<TChanges>
    {
        private readonly TransactedTool<TTool, TChanges> tool;

        public DrawingToken(TransactedTool<TTool, TChanges> tool)
        {
            this.tool = tool;
        }

        protected override TChanges OnGetChanges()
        {
            return this.tool.changes!;
        }

        protected override void OnSetChanges(TChanges newChanges)
        {
            ArgumentNullException.ThrowIfNull(newChanges);
            this.tool.VerifyDrawingToken(this);
            this.tool.SetChanges(newChanges);
        }

        protected override void OnEnd()
        {
            this.tool.EndDrawing(this);
        }

        protected override void OnCancel()
        {
            this.tool.CancelDrawing(this);
        }

        protected override void OnCommit()
        {
            this.tool.CommitChanges();
        }
    }
}
