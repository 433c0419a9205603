/*
 * Pushes a wave through the items around a bonus hit. Initialize registers the StartWave handler
 * type, and Dispose removes it. Its handlers pass the coordinates of rhombus and single bonuses,
 * and of line and cross-lines player bonuses, to StartWaveFromCoords. That method waves every item
 * within Manhattan distance 9 of the centre that is on the field, not under blockers and has a
 * wavable property, passing a WaveInfo with the centre and scale.
 */
using System;
using Scenes.Match3.Fields;
using Game_Legacy.GameField;
using UnityEngine;
using Zenject;

namespace Game_Legacy.Shake
{
    public class Blastwave : IInitializable, IDisposable
    {
        public class StartWave :
            IEventHandler<Bonuses.Events.SingleBonusUsed>,
            IEventHandler<Bonuses.Events.PlayerUsedBonus>,
            IEventHandler<Bonuses.Events.RhombusBonusUsed>
        {
            private readonly Blastwave _blastwave;

            public StartWave(Blastwave blastwave)
            {
                _blastwave = blastwave;
            }

            public void Handle(Bonuses.Events.RhombusBonusUsed eventMessage)
            {
                _blastwave.StartWaveFromCoords(eventMessage.Coords);
            }

            public void Handle(Bonuses.Events.PlayerUsedBonus eventMessage)
            {
                // Only Line and CrossLines player bonuses start a wave; other bonus ids are
                // ignored.
                if (eventMessage.BonusId == Scenes.Match3.Bonuses.BonusId.Line ||
                    eventMessage.BonusId == Scenes.Match3.Bonuses.BonusId.CrossLines)
                {
                    _blastwave.StartWaveFromCoords(eventMessage.Item.Coords);
                }
            }

            public void Handle(Bonuses.Events.SingleBonusUsed eventMessage)
            {
                _blastwave.StartWaveFromCoords(eventMessage.Coords);
            }
        }

        private readonly IField _field;

        public Blastwave(IField field)
        {
            _field = field;
        }

        public void Initialize()
        {
            EventSubscriptions.Add<StartWave>();
        }

        public void Dispose()
        {
            EventSubscriptions.Remove<StartWave>();
        }
        
        public void StartWaveFromCoords(Coords coords, float scale = 1)
        {
            // Scans a 19×19 square and keeps the diamond inside it. With centre (5,5), cell (12,7)
            // is at distance 9 and waves, while (12,8) is at 10 and is skipped; the centre cell
            // itself is included.
            for (var i = coords.Column - 9; i <= coords.Column + 9; i++)
            {
                for (var j = coords.Row - 9; j <= coords.Row + 9; j++)
                {
                    if (!_field.IsCorrectCoords(i, j) || Mathf.Abs(coords.Column - i) + Mathf.Abs(coords.Row - j) > 9)
                    {
                        continue;
                    }

                    var cell = _field.Cells[i, j];
                    if (cell.Item == null || cell.IsUnderBlockers())
                    {
                        continue;
                    }

                    var wavableItem = cell.Item.GetWavableProperty();
                    if (wavableItem == null)
                    {
                        continue;
                    }

                    wavableItem.Wave(new WaveInfo(coords, scale));
                }
            }
        }

    }

    public class WaveInfo
    {
        public Coords WaveCenterCoords;
        public float Scale;

        /// <summary>
        /// With this constructor Scale stays at 0, unlike the default of 1 in StartWaveFromCoords.
        /// </summary>
        public WaveInfo(Coords waveCenterCoords)
        {
            WaveCenterCoords = waveCenterCoords;
        }

        public WaveInfo(Coords waveCenterCoords, float scale) : this(waveCenterCoords)
        {
            Scale = scale;
        }
    }
}
