/*
 * Editor item for cells that hold a generator. Initialize first re-enables the base sprite and
 * runs the normal item setup. For the parrot, bug and owl generators it then shows a matching icon
 * and hides the base sprite, so other item types keep the base sprite. Clicking opens the window
 * whose type is parsed from the serialized window name, passing the item's coordinates so the
 * window knows which cell it configures.
 */
using LevelEditor.Windows;
using Match3.Models.Seasons.Levels.Rows.Cells.Items;
using Scenes.Match3.Fields;
using Scenes.Match3.Items;
using UnityEngine;
using Zenject;
using Utils.Extensions;
using LevelEditor.Signals;

namespace LevelEditor.FieldArea
{
    public class GeneratorItem : Item
    {
        [Inject] private readonly WindowsManager _windowsManager;
        [Inject] private readonly UserChangedFieldSignal _userChangedFieldTrigger;

        [SerializeField] private string _windowName;
        [SerializeField] private tk2dSprite _icon;


        public override void Initialize(ItemModel itemModel, Coords coords)
        {
            // Reset before the id check, because an item reinitialised from a generator id to
            // another id would otherwise keep its sprite hidden.
            _sprite.gameObject.SetActive(true);

            base.Initialize(itemModel, coords);

            switch (itemModel.ItemId)
            {
                case ItemId.ParrotGenerator:
                    _icon.SetSprite("parrot_white");
                    _sprite.gameObject.SetActive(false);
                    break;
                case ItemId.BugGenerator:
                    _icon.SetSprite("bug");
                    _sprite.gameObject.SetActive(false);
                    break;
                case ItemId.OwlGenerator:
                    _icon.SetSprite("OwlWhite");
                    _sprite.gameObject.SetActive(false);
                    break;
            }
        }

        private void OnClick()
        {
            // _windowName must match a WindowType name for the parse to succeed.
            _windowsManager.OpenWindow(_windowName.ToEnum<WindowType>(), new GenerationSettingsWindowParams(Coords, (isConfirmed) => 
            {
            }));
        }
    }
}
