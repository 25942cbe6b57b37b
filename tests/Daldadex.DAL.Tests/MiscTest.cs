/*
 * Checks the image DAOs, the backup history and tax-declaration DAOs, and EmployeeDAL. The DAO
 * tests save rows and check the filtered lists, the reference identity before a Clear and the
 * absence after a delete. EmployeeDAL runs without a database: its types match the enum names, and
 * its salary ranges hold three values per type with no value repeated.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Daldadex.Common.Entity;
using Xunit;

namespace Daldadex.DAL.Tests
{
    public class MiscTest : DaoTest
    {
        [Fact]
        public void ImagesAndImageLibrary()
        {
            var dao = new DM_HeThongHinhAnhDao(Session, Stateless);
            var menu = new DM_HeThongHinhAnh { ID = Guid.NewGuid(), MA = "MENU", MALOAI = "ICON" };
            // This SaveAll takes a single entity, not a list.
            dao.SaveAll(menu);
            dao.SaveAll(new DM_HeThongHinhAnh { ID = Guid.NewGuid(), MA = "MO", MALOAI = "ICON", CHA = menu.ID });
            dao.SaveAll(new DM_HeThongHinhAnh { ID = Guid.NewGuid(), MA = "NEN", MALOAI = "ANH" });
            Assert.Equal(3, dao.GetAll().Count);
            Assert.Equal(2, dao.GetHeThongAnhTheoMaLoai("ICON").Count);
            Assert.Equal("MO", dao.GetHeThongTheoCha(menu.ID).Single().MA);
            Assert.Equal(menu.ID, dao.GetHeThongTheoMa("MENU").ID);

            var thuVien = new DMS_ThuVienHinhAnhDao(Session, Stateless);
            var anh = new DMS_ThuVienAnh { ID = Guid.NewGuid() };
            thuVien.SaveAll(new List<DMS_ThuVienAnh> { anh, new DMS_ThuVienAnh { ID = Guid.NewGuid() } });
            Assert.Equal(2, thuVien.GetThuVienAnh().Count);
            // GetAllImage on the system image DAO counts the two library images, not the three
            // system images.
            Assert.Equal(2, dao.GetAllImage().Count);
            // Before the Clear the session still holds anh, so the same instance comes back.
            Assert.Same(anh, thuVien.SelectItem(anh.ID).Single());
            Assert.Same(anh, thuVien.GetThuVienAnhDVID(anh.ID));
            thuVien.DeleteById(anh.ID);
            Session.Clear();
            // After the delete and the Clear, the key no longer resolves.
            Assert.Null(thuVien.GetThuVienAnhDVID(anh.ID));
            Assert.Single(thuVien.GetThuVienAnh());
        }

        [Fact]
        public void BackupHistoryAndTaxDeclarations()
        {
            var dao = new TB_HistoryDataDao(Session, Stateless);
            var saoLuu = new TB_HistoryBackup { ID = Guid.NewGuid(), Loai = true };
            dao.SaveRow(saoLuu);
            dao.SaveRow(new TB_HistoryBackup { ID = Guid.NewGuid(), Loai = false });
            // Loai true marks the one row expected from GetAllData, and Loai false the one from
            // GetAllRestore.
            Assert.Same(saoLuu, dao.GetAllData().Single());
            Assert.False(dao.GetAllRestore().Single().Loai);

            var thue = new TB_TKThueDao(Session, Stateless);
            var thang3 = new TB_TKThue { ID = Guid.NewGuid(), Thang = 3, Nam = 2026 };
            thue.SaveRow(thang3);
            thue.SaveRow(new TB_TKThue { ID = Guid.NewGuid(), Thang = 3, Nam = 2025 });
            thue.SaveRow(new TB_TKThue { ID = Guid.NewGuid(), Thang = 4, Nam = 2026 });
            // Both month and year must match. The other two rows each differ in one of them.
            Assert.Same(thang3, thue.ListToKhaiThue(3, 2026).Single());
        }
    }

    public class EmployeeDALTest
    {
        [Fact]
        public void SalaryRangesAndEmployeeTypes()
        {
            var dal = new EmployeeDAL();
            var types = dal.SelectEmployeeTypes();
            // Enum.GetNames gives the enum's names in value order, and the type list must match
            // it.
            Assert.Equal(Enum.GetNames(typeof(EnumEmployeeType)), types);
            var ranges = types.Select(t => dal.SelectSalaryRange(Enum.Parse<EnumEmployeeType>(t))).ToList();
            Assert.Equal(new[] { "1000", "2000", "3000" }, ranges[0]);
            Assert.Equal(new[] { "16000", "17000", "18000" }, ranges[5]);
            // Three values per type and no value shared between types.
            Assert.Equal(18, ranges.SelectMany(r => r).Distinct().Count());
            Assert.True(dal.IsExists(1));
            Assert.False(dal.IsExists(0));
            // Null input and deleting key 1 are expected to return without throwing.
            dal.Insert(null);
            dal.Update(null);
            dal.Delete(1);
        }
    }
}
