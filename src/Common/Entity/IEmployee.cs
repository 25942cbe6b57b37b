namespace Daldadex.Common.Entity
{
    /// <summary>Nhân viên</summary>
    public interface IEmployee
    {
    }
}
