/*
 * Builds the JSON body of a media post as a "media" array holding a text block followed by an app
 * block, and reads the "type" field back from a web-view reply. Each part turns itself into a JSON
 * object through ToJsonObject, and MediaPostAttachment.ToJsonString combines and serializes them.
 */
using JsonObject;

namespace SocialNetworks.Adapters
{
    public class MediaPostAttachment
    {
        /// <summary>
        /// Both parts are created in the constructor and cannot be replaced; callers fill their
        /// fields before calling ToJsonString.
        /// </summary>
        public readonly MediapostAttachmentApp App;

        public readonly MediapostAttachmentText Text;

        public MediaPostAttachment()
        {
            App = new MediapostAttachmentApp();
            Text = new MediapostAttachmentText();
        }

        public string ToJsonString()
        {
            var json = new JSON();
            // The order is fixed: the text block comes first and the app block second in the media
            // array.
            var media = new JSON[]
            {
                Text.ToJsonObject(),
                App.ToJsonObject()
            };
            json.fields.Add("media", media);
            return json.serialized;
        }
    }

    public class MediapostAttachmentAction
    {
        public string Mark;

        public string Text;

        public JSON ToJsonObject()
        {
            return new JSON
            {
                fields =
                {
                    {"text", Text},
                    {"mark", Mark}
                }
            };
        }
    }

    public class MediapostAttachmentApp
    {
        public readonly MediapostAttachmentAction[] Actions;

        public readonly MediapostAttachmentImage[] Images;

        public readonly string Type;

        public string Text;

        /// <summary>
        /// Defaults are type "app", the placeholder text "text", and one empty image and one empty
        /// action for callers to fill in.
        /// </summary>
        public MediapostAttachmentApp()
        {
            Type = "app";
            Text = "text";
            Images = new[] { new MediapostAttachmentImage() };
            Actions = new[] { new MediapostAttachmentAction() };
        }

        public JSON ToJsonObject()
        {
            var json = new JSON();
            json.fields.Add("type", Type);
            json.fields.Add("text", Text);
            // Each image is serialized in array order, so the JSON images array mirrors Images one
            // to one.
            var images = new JSON[Images.Length];
            for (var i = 0; i < images.Length; i++)
            {
                images[i] = Images[i].ToJsonObject();
            }
            var actions = new JSON[Actions.Length];
            for (var i = 0; i < actions.Length; i++)
            {
                actions[i] = Actions[i].ToJsonObject();
            }
            json.fields.Add("images", images);
            return json;
        }
    }

    public class MediapostAttachmentImage
    {
        public string Mark;

        public string Title;

        public string Url;

        public JSON ToJsonObject()
        {
            return new JSON
            {
                fields =
                {
                    {"url", Url},
                    {"mark", Mark},
                    {"title", Title}
                }
            };
        }
    }

    public class MediapostAttachmentText
    {
        public string Text;

        public string Type;

        public MediapostAttachmentText()
        {
            // The fixed "text" type labels this block within the media array; callers only set
            // Text.
            Type = "text";
        }

        public JSON ToJsonObject()
        {
            return new JSON
            {
                fields =
                {
                    {"type", Type},
                    {"text", Text}
                }
            };
        }
    }

    public class MediapostWebViewResponse
    {
        public string Type;

        /// <summary>
        /// Only the "type" field is read from the reply; any other fields in the JSON string are
        /// ignored.
        /// </summary>
        public void ReadFromJsonString(string json)
        {
            var jsonObj = new JSON(json);
            Type = jsonObj.ToString("type");
        }
    }
}
