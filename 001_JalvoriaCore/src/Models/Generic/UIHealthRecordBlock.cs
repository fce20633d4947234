/*
 * Three-level health record layout: a block holds data groups, and each group holds
 * UIHealthRecordDataItem entries. Both constructors start ids and titles as empty strings and
 * lists as empty lists, so a fresh block or group can be filled without null checks unless a
 * caller assigns null.
 */
using System.Collections.Generic;

namespace Jalvoria.Core.Models.Generic
{
    public class UIHealthRecordBlock
    {
        public UIHealthRecordBlock()
        {
            this.Id = string.Empty;
            this.BlockTitle = string.Empty;
            this.BlockDataGroupList = new List<UIHealthRecordDataGroup>();
        }

        public string Id { get; set; }

        public string BlockTitle { get; set; }

        public List<UIHealthRecordDataGroup> BlockDataGroupList { get; set; }
    }

    public class UIHealthRecordDataGroup
    {
        public UIHealthRecordDataGroup()
        {
            this.Id = string.Empty;
            this.GroupTitle = string.Empty;
            this.BlockDataItemList = new List<UIHealthRecordDataItem>();
        }

        public string Id { get; set; }

        public string GroupTitle { get; set; }

        public List<UIHealthRecordDataItem> BlockDataItemList { get; set; }
    }
}
