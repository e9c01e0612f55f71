/*
 * Key-handling delegate that receives a Windows Forms message by reference and returns a bool.
 */
using System.Windows.Forms;

namespace PaintDotNet;

internal delegate bool CmdKeysEventHandler(object sender, ref Message msg, Keys keyData);
