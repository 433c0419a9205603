// The saved model of the rewrite (no file of the project held it), written from its callers: Model.Root is the live
// tree, Model.SetDirty() marks it changed, Model.Save() writes it at once and Model.SaveAsync() (every second, from
// ModelSaver) writes it when it changed. It is kept as JSON under one PlayerPrefs key.
using Models.Roots;
using Newtonsoft.Json;
using Prefs;
using UnityEngine;
using Zenject;

namespace Models
{
    public class Model : IInitializable
    {
        private const string PrefsKey = "model";

        private static readonly JsonSerializerSettings Settings = new JsonSerializerSettings
        {
            Converters = { new ObscuredIntJsonConverter() },
            ObjectCreationHandling = ObjectCreationHandling.Replace
        };

        private static RootModel _root;
        private static bool _isDirty;

        private readonly ModelInjector _modelInjector;

        public Model(ModelInjector modelInjector)
        {
            _modelInjector = modelInjector;
        }

        /// <summary>
        /// Read from the saved data on first use; a new tree when nothing was saved.
        /// </summary>
        public static RootModel Root
        {
            get
            {
                if (_root == null)
                    Load();
                return _root;
            }
        }

        public void Initialize()
        {
            Root.Player.InitializeAfterLoading();
            _modelInjector.Inject(Root);
        }

        public static void SetDirty()
        {
            _isDirty = true;
        }

        public static void Save()
        {
            PlayerPrefs.SetString(PrefsKey, JsonConvert.SerializeObject(Root, Settings));
            PlayerPrefs.Save();
            _isDirty = false;
        }

        public static void SaveAsync()
        {
            if (_isDirty)
                Save();
        }

        private static void Load()
        {
            var json = PlayerPrefs.GetString(PrefsKey, string.Empty);
            _root = string.IsNullOrEmpty(json) ? new RootModel() : JsonConvert.DeserializeObject<RootModel>(json, Settings);
            _isDirty = false;
        }
    }
}
