namespace BravaTro.Common
{
  using System.Windows.Forms;

  /// <summary>
  /// Hiba megjelenítő dialógus.
  /// </summary>
  public static class ErrorDialog
  {
    /// <summary>
    /// Show a default error message.
    /// </summary>
    public static DialogResult Show()
    {
      // The default message never halts the application.
      return Show("Tisztelt Ügyfelünk!\r\n" +
                  "A rendszer mûködése során hiba lépett fel, kérjük ," +
                  "forduljon kollégánkhoz.", false);
    }
    /// <summary>Show error dialog in modal mode. The owner window will be inactive and doespt accept inputs.
    /// </summary>
    /// <param name="message">The message shown</param>
    /// <returns></returns>
    public static DialogResult Show(string message)
    {
      return Show(message, false);
    }

    /// <summary>
    /// Show error dialog in modal mode. The owner window will be inactive and doespt accept inputs.
    /// </summary>
    /// <param name="message">The message shown</param>
    /// <returns></returns>
    public static DialogResult Show(string message, bool haltAfterDisplayingTheMessage)
    {
      // The result is always OK, however the notification is closed.
      NotificationForm.ShowDialog(message);

      // Exit is called only after the dialog has been closed.
      if (haltAfterDisplayingTheMessage)
        ApplicationHelper.Exit();

      return DialogResult.OK;
    }
  }
}
