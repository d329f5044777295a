// Stand-in for Word's Documents collection: the open documents, numbered from 1.
using System;
using System.Collections.Generic;
using System.IO;

namespace Microsoft.Office.Interop.Word
{
    public class Documents
    {
        readonly List<Document> _List = new List<Document>();

        public Document this[object Index]
        {
            get { return _List[Convert.ToInt32(Index) - 1]; }
        }

        /// <summary>
        /// Opens an existing file, read-only when ReadOnly is true; the other options (missing from
        /// the callers) keep their defaults.
        /// </summary>
        public Document Open(ref object FileName, ref object ConfirmConversions, ref object ReadOnly, ref object AddToRecentFiles,
            ref object PasswordDocument, ref object PasswordTemplate, ref object Revert, ref object WritePasswordDocument,
            ref object WritePasswordTemplate, ref object Format, ref object Encoding, ref object Visible,
            ref object OpenConflictDocument, ref object OpenAndRepair, ref object DocumentDirection, ref object NoEncodingDialog)
        {
            string FullName = (string)FileName;
            if (!File.Exists(FullName))
                throw new FileNotFoundException("This file could not be found.", FullName);

            Document Doc = new Document(FullName, true.Equals(ReadOnly));
            _List.Add(Doc);
            return Doc;
        }
    }
}
