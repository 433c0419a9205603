/*
 * Wave effect started from WaveInfo, stopped, and queried through IsWaving, both as a component
 * and as IWaveable.
 */
using Game_Legacy.Shake;

namespace Game_Legacy
{
    public interface IWaveComponent
    {
        bool IsWaving { get; }
        void Wave(WaveInfo waveInfo);
        void StopWave();
    }

    public interface IWaveable : IItemProperty
    {
        bool IsWaving { get; }
        void Wave(WaveInfo waveInfo);
        void StopWave();
    }
}
