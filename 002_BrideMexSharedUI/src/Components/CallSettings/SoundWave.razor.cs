/*
 * Maps a raw level to a whole number between 0 and MaxWave.
 */
using Microsoft.AspNetCore.Components;

namespace BrideMex.SharedUI.Components.CallSettings;

public partial class SoundWave : ComponentBase
{
    private double _currentWave;
    private int _currentWaveCalculated = 0;
    
    [Parameter]
    public int MaxWave { get; set; }
    
    [Parameter]
    public double CurrentWave
    {
        get => _currentWave;
        set
        {
            if(Equals(_currentWave, value))
                return;

            _currentWave = value;
            // Example: CurrentWave 64, MaxWave 35 gives 17.5, rounded to 18. A value of 200 gives
            // 55, clamped to 35. Changing MaxWave alone does not recompute this.
            var rounded = (int)Math.Round((_currentWave / 128) * MaxWave);
            _currentWaveCalculated = Math.Max(0, Math.Min(rounded, MaxWave));
        }
    }
}
