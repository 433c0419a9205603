/*
 * Groups error entries under one header with an IsShow flag. The constructor keeps the caller's
 * list in place of the initializer's list.
 */
using System;
using System.Collections.Generic;

namespace Appmetrica
{
    [Serializable]
    public class GroupErrorData
    {
        public string Header;
        public bool IsShow;
        public List<ErrorData> Errors = new List<ErrorData>();

        public GroupErrorData(string header, List<ErrorData> errors)
        {
            Header = header;
            Errors = errors;
        }
    }
}
