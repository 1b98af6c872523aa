/*
 * Declares the handler type of the competition document's InvokeWithAnimation event.
 */
namespace GaldeDex
{
    public delegate void InvokeWithAnimationEventHandler(object sender, InvokeWithAnimationEventArgs e);
}
