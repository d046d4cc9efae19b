/*
 * Holds whether the dial pad is shown and raises OnChange only when that value changes, so
 * subscribers such as MainLayout re-render once per toggle.
 */
namespace BrideMex.SharedUI.Shared.Services;

public class DialPadService
{
    private bool _displayDialPad;

    public bool DisplayDialPad
    {
        get => _displayDialPad;
        set
        {
            if(_displayDialPad == value)
                return;
            
            _displayDialPad = value;
            NotifyStateChanged();
        }
    }
    

    public event Action? OnChange;

    private void NotifyStateChanged() => OnChange?.Invoke();
}
