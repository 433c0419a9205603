/*
 * Base of the server responses: it reads only the "success" flag, and derived responses call
 * base.ReadFromJson before reading their own fields.
 */
using UnityEngine;
using JsonObject;
using ServerDataModel;

namespace ServerDataModel
{
    public class BaseServerResponse
    {
        public bool success;
        private const string SUCCESS_KEY = "success";

        public BaseServerResponse()
        {
        }

        public virtual void ReadFromJson(JSON jsonObject)
        {
            success = jsonObject.ToBoolean(SUCCESS_KEY);
        }

    }
}
