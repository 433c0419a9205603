/*
 * Defines the common contract for match-3 field items and the moment they are created. An item is
 * set up from an ItemModel and coordinates, either during field initialization or during play. It
 * reports direct and nearby damage through callbacks that receive the item, a bool and a float,
 * and it is torn down when removed.
 */
using Match3.Damage;
using Match3.Items.Components.Supers;
using Match3.Items.Properties;
using Match3.ItemsMoving;
using Match3.Models.Seasons.Levels.Rows.Cells.Items;
using Scenes.Match3.Fields;
using Scenes.Match3.Items;
using Scenes.Match3.Tasks;
using System;
using DG.Tweening;
using UnityEngine;

namespace Match3.Items
{
    using DamageSource = global::Match3.Damage.DamageSource;

    public enum CreatingMoment
    {
        Initialization,
        Playing
    }

    public interface IItem
    {
        Coords Coords { get; set; }
        ItemId ItemId { get; }
        TaskId TaskId { get; }
        Vector3 Position { get; }
        bool CanBeTargetForBonus { get; }
        void Setup(ItemModel itemModel, CreatingMoment creatingMoment, Coords coords);
		/// <summary>
		/// Unlike Setup, this takes an explicit world position and no CreatingMoment.
		/// </summary>
		void SetupWithPosition(ItemModel itemModel, Coords coords, Vector3 position);
		void Teardown();
        void MoveItemToCenterOfMatch(Coords targetCoords, TweenCallback callback);
        void SetDamageSource(DamageSource damageSource);
        void DirectDamage(Action<IItem, bool, float> callback);
        void NearDamage(Action<IItem, bool, float> callback);
        void UnderTransform(Transform anotherTransform);
        void SetActive(bool value);
        void ToScale(Vector3 scale);
        void Appear(float delay);
        void Dissapear(float delay);
        void Show(bool value);
        void SetToDefaultPosition();
        ItemModel GetItemModel();
    }
}
