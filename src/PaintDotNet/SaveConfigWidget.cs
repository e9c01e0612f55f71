using System;
using System.Windows.Forms;

namespace PaintDotNet;

/// <summary>
/// The options panel of a classic file type's save dialog. It edits a copy of the token it is
/// given: setting Token shows that copy's settings (InitWidgetFromToken); when the user changes
/// something, the widget calls UpdateToken, which writes the controls into the token
/// (InitTokenFromWidget) and raises TokenChanged.
/// </summary>
public class SaveConfigWidget
    : UserControl
{
    private SaveConfigToken? token;

    public SaveConfigWidget()
    {
    }

    public event EventHandler? TokenChanged;

    protected virtual void OnTokenChanged()
    {
        this.TokenChanged?.Invoke(this, EventArgs.Empty);
    }

    /// <summary>
    /// A copy of the token being edited; null until one is set.
    /// </summary>
    public SaveConfigToken? Token
    {
        get => (SaveConfigToken?)this.token?.Clone();

        set
        {
            this.token = (SaveConfigToken?)value?.Clone();
            if (this.token is not null)
            {
                InitWidgetFromToken(this.token);
            }

            UpdateToken();
        }
    }

    /// <summary>
    /// Writes the controls' values into the token and raises TokenChanged.
    /// </summary>
    public void UpdateToken()
    {
        if (this.token is not null)
        {
            InitTokenFromWidget(this.token);
        }

        OnTokenChanged();
    }

    protected virtual void InitWidgetFromToken(SaveConfigToken sourceToken)
    {
    }

    protected virtual void InitTokenFromWidget(SaveConfigToken destinationToken)
    {
    }
}
