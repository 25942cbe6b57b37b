/*
 * Employee kinds; with no explicit values SalesEmployee is 0 and SalesEmployeeOnStoreSupervisor is
 * 5, so reordering members changes their numeric values.
 */
namespace Daldadex.Common.Entity
{
    /// <summary>Loại nhân viên</summary>
    public enum EnumEmployeeType
    {
        SalesEmployee,
        SalesEmployeeBoss,
        SalesEmployeeDelivery,
        SalesEmployeeDeliveryBoss,
        SalesEmployeeSupervisor,
        SalesEmployeeOnStoreSupervisor
    }
}
