namespace Daldadex.Common.Entity
{
    /// <summary>Kiểu nhóm rút gọn, dựng bởi câu HQL "select new HNhomType(t.ID, t.TypeID) from DMS_NhomType t"</summary>
    public class HNhomType
    {
        public HNhomType(string id, int typeID)
        {
            ID = id;
            TypeID = typeID;
        }

        public string ID { get; set; }
        public int TypeID { get; set; }
    }
}
