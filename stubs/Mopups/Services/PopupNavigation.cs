// Stand-in for Mopups' popup stack (package Mopups), written for SelvoTia.
using Mopups.Events;
using Mopups.Interfaces;
using Mopups.Pages;

namespace Mopups.Services;

/// <summary>
/// Keeps the popups over the current window. A pushed popup gets the window (or, without one, the
/// application) as its parent, so it finds the app's resources and theme, and gets its appearing;
/// a popped one gets its disappearing and is detached again. Nothing is animated.
/// </summary>
internal sealed class PopupNavigation : IPopupNavigation
{
    readonly object gate = new();
    readonly List<PopupPage> stack = new();

    public event EventHandler<PopupNavigationEventArgs> Pushed;
    public event EventHandler<PopupNavigationEventArgs> Popped;

    public IReadOnlyList<PopupPage> PopupStack
    {
        get { lock (gate) return stack.ToArray(); }
    }

    public Task PushAsync(PopupPage page, bool animate = true)
    {
        ArgumentNullException.ThrowIfNull(page);
        var dispatcher = page.Dispatcher;
        if (dispatcher != null && dispatcher.IsDispatchRequired)
            return dispatcher.DispatchAsync(() => Push(page, animate));
        Push(page, animate);
        return Task.CompletedTask;
    }

    public Task PopAsync(bool animate = true)
    {
        PopupPage top;
        lock (gate)
        {
            if (stack.Count == 0)
                throw new InvalidOperationException("No popup page is open: the popup stack is empty.");
            top = stack[^1];
        }
        var dispatcher = top.Dispatcher;
        if (dispatcher != null && dispatcher.IsDispatchRequired)
            return dispatcher.DispatchAsync(() => Pop(top, animate));
        Pop(top, animate);
        return Task.CompletedTask;
    }

    void Push(PopupPage page, bool animate)
    {
        lock (gate)
        {
            if (stack.Contains(page))
                throw new InvalidOperationException("This popup page is already open.");
            stack.Add(page);
        }
        page.Parent = CurrentHost();
        ((IPageController)page).SendAppearing();
        Pushed?.Invoke(this, new PopupNavigationEventArgs(page, animate));
    }

    void Pop(PopupPage page, bool animate)
    {
        lock (gate)
        {
            // Another pop may have taken it meanwhile.
            if (!stack.Remove(page))
                return;
        }
        ((IPageController)page).SendDisappearing();
        page.Parent = null;
        Popped?.Invoke(this, new PopupNavigationEventArgs(page, animate));
    }

    static Element CurrentHost()
    {
        var app = Application.Current;
        if (app == null)
            return null;
        var windows = app.Windows;
        return windows.FirstOrDefault(w => w.IsActivated) ?? windows.FirstOrDefault() ?? (Element)app;
    }
}
