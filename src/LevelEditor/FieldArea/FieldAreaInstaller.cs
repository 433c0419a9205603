/*
 * Binds Field as a singleton under its interfaces, so Zenject also runs its Initialize and
 * Dispose. It also binds the scene's FieldView and both factories as singletons.
 */
using Zenject;
using UnityEngine;

namespace LevelEditor.FieldArea
{
    public class FieldAreaInstaller : MonoInstaller
    {
        [SerializeField] private FieldView _fieldView;
        
        public override void InstallBindings()
        {
            Container.BindInterfacesTo<Field>().AsSingle();
            Container.Bind<FieldView>().ToSelf().FromInstance(_fieldView).AsSingle();
            Container.Bind<CellsFactory>().ToSelf().AsSingle();
            Container.Bind<ItemsFactory>().ToSelf().AsSingle();
        }
    }
}
