using System;
using System.Collections.Generic;
using Daldadex.Common.Entity;

namespace Daldadex.DAL
{
    public class EmployeeDAL : BaseDataAccess
    {
        public void Insert(IEmployee entity)
        {
            Console.WriteLine("Insert");
        }

        public void Update(IEmployee entity)
        {
            Console.WriteLine("Update");
        }

        public void Delete(int id)
        {
            Console.WriteLine("Delete");
        }

        public bool IsExists(int id)
        {
            return id > 0;
        }
        /// <summary>
        /// tra ve luong theo loai nhan vien
        /// </summary>
        public IList<string> SelectSalaryRange(EnumEmployeeType employeeType)
        {
            // A new list is built on every call, so a caller may change it without affecting later
            // calls.
            var empSalaries = new List<string>();
            // Any type not listed below falls through the switch, so the caller gets an empty
            // list, never null.
            switch (employeeType)
            {
                //tra ve danh sach luong cua nhan vien kinh doanh
                case EnumEmployeeType.SalesEmployee:
                    // Each type gets three amounts as strings, rising by 1000. Each type's band
                    // starts just above the previous one, so no amount is shared: SalesEmployee
                    // 1000–3000, SalesEmployeeBoss 4000–6000.
                    empSalaries.Add("1000");
                    empSalaries.Add("2000");
                    empSalaries.Add("3000");
                    break;

                //tra ve danh sach luong cua quan ly kinh doan
                case EnumEmployeeType.SalesEmployeeBoss:
                    empSalaries.Add("4000");
                    empSalaries.Add("5000");
                    empSalaries.Add("6000");
                    break;
                //tra ve danh sach luong cua nhan vien giao hang
                case EnumEmployeeType.SalesEmployeeDelivery:
                    empSalaries.Add("7000");
                    empSalaries.Add("8000");
                    empSalaries.Add("9000");
                    break;
                //tra ve danh sach luong cua quan ly giao hang
                case EnumEmployeeType.SalesEmployeeDeliveryBoss:
                    empSalaries.Add("10000");
                    empSalaries.Add("11000");
                    empSalaries.Add("12000");
                    break;
                //danh sach luong cua nhan vien giam sat
                case EnumEmployeeType.SalesEmployeeSupervisor:
                    empSalaries.Add("13000");
                    empSalaries.Add("14000");
                    empSalaries.Add("15000");
                    break;
                //danh sach luong cua nhan vien  giam sat tai cua hang
                case EnumEmployeeType.SalesEmployeeOnStoreSupervisor:
                    empSalaries.Add("16000");
                    empSalaries.Add("17000");
                    empSalaries.Add("18000");
                    break;
            }
            return empSalaries;
        }
        /// <summary>
        /// tra ve danh sach loai nhan vien
        /// </summary>
        public IList<string> SelectEmployeeTypes()
        {
            // The names come from the enum's ToString, so renaming a member changes these strings.
            // The set and order match the cases in SelectSalaryRange, so each name here has a
            // salary list there.
            return new List<string>
                       {EnumEmployeeType.SalesEmployee.ToString(),
                       EnumEmployeeType.SalesEmployeeBoss.ToString(),
                       EnumEmployeeType.SalesEmployeeDelivery.ToString(),
                       EnumEmployeeType.SalesEmployeeDeliveryBoss.ToString(),
                       EnumEmployeeType.SalesEmployeeSupervisor.ToString(),
                       EnumEmployeeType.SalesEmployeeOnStoreSupervisor.ToString()};
        }
    }
}
