/*
 * Describes one archive: the path of its .lib file and the id that its entry index 0 maps to.
 */
using System;

namespace POQResourceManager
{
    public class ArchiveInformation
    {
        /// <summary>
        /// 文件名。
        /// </summary>
        public String FileName
        {
            get;
            set;
        }
        
        /// <summary>
        /// 起始 Id
        /// </summary>
        public Int32 StartId
        {
            get;
            set;
        }

        /// <summary>
        /// The list box shows items through ToString, so each archive appears by its bare file
        /// name.
        /// </summary>
        public override String ToString()
        {
            return System.IO.Path.GetFileNameWithoutExtension(this.FileName);
        }
    }
}
