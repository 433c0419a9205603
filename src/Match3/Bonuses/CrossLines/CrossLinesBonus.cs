/*
 * Damages the whole row and column through a chosen cell. It builds one line-bonus match from the
 * column's cells plus the row's, plays two animations placed at the start of the column and of the
 * row, starts the damage, and hides the effect after half a second.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Match3.Damage;
using Match3.Fields;
using Match3.Fields.Cells;
using Match3.Matches;
using Sounds;
using UnityEngine;
using Utils.Extensions;
using Utils.Extensions.Coroutines;
using Zenject;


namespace Match3.Bonuses.CrossLines
{
    public class CrossLinesBonus : Bonus
    {
        [Inject] private readonly Field _field;
        [Inject] private readonly Damager _damager;

        [SerializeField] private List<tk2dSpriteAnimator> _animators;
        [SerializeField] private GameObject _content;

        public override void Use(Cell cell, Action onComplete)
        {
            CoUse(cell, onComplete).Execute();
        }

        private IEnumerator CoUse(Cell cell, Action onComplete)
        {
            SoundsPlayer.Play(SoundId.BoosterStorm);
            var container = new MatchesContainer();
            var column = _field.GetColumn(cell.Coords.Column);
            var match = new MatchContainer(MatchType.LineBonus) {Cells = column};
            container.Matches.Add(0, match);
            var row = _field.GetRow(cell.Coords.Row);
            // Row cells are appended to the column's list itself, so the chosen cell at the
            // crossing is in the match twice.
            container.Matches[0].Cells.AddRange(row);
            _animators.ForEach(a => a.Play("use"));
            _content.SetActive(true);
            // _animators[0] follows the column and _animators[1] the row, so the list needs at
            // least two entries.
            _animators[0].transform.parent.position = column[0].transform.position.SetZ(BONUS_OFFSET);
            _animators[1].transform.parent.position = row[0].transform.position.SetZ(BONUS_OFFSET);
            // Damage runs in its own coroutine and receives onComplete; the wait below only times
            // the visual.
            _damager.CoDealDamage(container, onComplete).Execute();
            yield return new WaitForSeconds(0.5f);
            _content.SetActive(false);
        }
    }
}
