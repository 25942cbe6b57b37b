/*
 * Exercises the voucher-report and financial-report DAOs against one NHibernate session. The first
 * test saves two voucher types, four report rows and two type-to-report links, then clears the
 * session. It checks each lookup's filter and order before deleting one link. The second saves
 * indicator, column, value, definition and row-value records, reads each back by its key fields
 * and then deletes it. The session is never cleared there, so lookups return the very instances
 * that were saved, which the Assert.Same checks rely on.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Daldadex.Common.Entity;
using NHibernate.Linq;
using Xunit;

namespace Daldadex.DAL.Tests
{
    public class ReportTest : DaoTest
    {
        [Fact]
        public void VoucherReports()
        {
            var dao = new DMS_ChungTuReportDao(Session, Stateless);
            var thu = new DM_LoaiChungTu { ID = Guid.NewGuid(), Ma = "PT", IsView = true };
            var chi = new DM_LoaiChungTu { ID = Guid.NewGuid(), Ma = "PC" };
            new DM_LoaiChungTuDao(Session, Stateless).SaveAll(new List<DM_LoaiChungTu> { thu, chi });
            // The rows get STT 1 to 4 in the same order as their MA values sort, so the GetAll
            // assertion cannot tell STT order from alphabetical order.
            var phieu = new DMS_ChungTuReport { ID = Guid.NewGuid(), MA = "PHIEU", STT = 3, NHOM = thu.ID };
            var bien = new DMS_ChungTuReport { ID = Guid.NewGuid(), MA = "BIEN", STT = 2, NHOM = thu.ID };
            var an = new DMS_ChungTuReport { ID = Guid.NewGuid(), MA = "AN", AN = 1, STT = 1 };
            var soCai = new DMS_ChungTuReport { ID = Guid.NewGuid(), MA = "SOCAI", LOAI = 1, STT = 4, NHOM = chi.ID };
            foreach (var r in new[] { phieu, bien, an, soCai }) dao.SaveRow(r);
            var link = new DM_LoaiChungTuReport { ID = Guid.NewGuid(), DM_LoaiChungTu = thu, DMS_ChungTuReport = phieu };
            dao.SaveAll(new List<DM_LoaiChungTuReport> { link, new DM_LoaiChungTuReport { ID = Guid.NewGuid(), DM_LoaiChungTu = chi, DMS_ChungTuReport = phieu } });
            Session.Clear();

            Assert.Equal(bien.ID, dao.GetReportDVMa("BIEN").ID);
            Assert.Equal("AN", dao.GetChungTuDVID(an.ID).MA);
            Assert.Equal(new[] { "AN", "BIEN", "PHIEU", "SOCAI" }, dao.GetAll().Select(r => r.MA));
            // Leaves out AN, the row with AN = 1, and SOCAI, the row with LOAI = 1 in chi's group.
            Assert.Equal(new[] { "BIEN", "PHIEU" }, dao.GetChungTuDV_Loai_An().Select(r => r.MA));
            // Both links point at phieu, one for each voucher type.
            Assert.Equal(2, dao.GetCTReport(phieu).Count);
            Assert.Equal(3, dao.GetAllChungTuReport().Count);
            // SOCAI is the only row with LOAI = 1.
            Assert.Equal("SOCAI", dao.ListReport().Single().MA);
            Assert.Equal(link.ID, dao.GetDetailCTReport(thu).Single().ID);
            Assert.Equal(new[] { "PC", "PT" }, dao.GetNhomReport().Select(l => l.Ma).OrderBy(m => m));
            // Only thu has IsView set, so it is the one that matches on both Ma and the flag.
            Assert.Equal(thu.ID, dao.GetLoaiChungTuTheoDSMaisview("PT", true).ID);
            dao.DeleteByIdDMReport(link.ID);
            // The other link belongs to chi, so thu has none left.
            Assert.Empty(dao.GetDetailCTReport(thu));
        }

        [Fact]
        public void FinancialReportDefinitions()
        {
            var dao = new TBS_TCReportColDao(Session, Stateless);
            var chiTieuDao = new TBS_TCReportChiTieuDao(Session, Stateless);
            chiTieuDao.SaveTBS_TCReportChiTieu(new TBS_TCReportChiTieus { IDCT = Guid.NewGuid(), MaReport = "B01", STT = 2 });
            chiTieuDao.SaveTBS_TCReportChiTieu(new TBS_TCReportChiTieus { IDCT = Guid.NewGuid(), MaReport = "B01", STT = 1 });
            chiTieuDao.SaveTBS_TCReportChiTieu(new TBS_TCReportChiTieus { IDCT = Guid.NewGuid(), MaReport = "B02", STT = 0 });
            // B01 rows were saved with STT 2 then 1; the result is sorted by STT and the B02 row
            // is excluded.
            Assert.Equal(new[] { 1, 2 }, chiTieuDao.GetReportChiTieusDVMaReport("B01").Select(c => c.STT));

            Save(new TBS_TCReportCols { ID = Guid.NewGuid(), MaReport = "B01", IDCol = 1 },
                new TBS_TCReportCols { ID = Guid.NewGuid(), MaReport = "B02", IDCol = 2 },
                new TBS_TCCachTinh { ID = Guid.NewGuid() });
            Assert.Equal(1, dao.GetReportReportCol("B01").Single().IDCol);
            Assert.Equal("B02", dao.GetReportReportColDVIDCol(2).Single().MaReport);
            Assert.Single(dao.GetDaTa());

            var giaTri = new TBS_TCReportColValues { IDVL = Guid.NewGuid(), IDChiTieu = 10, IDCol = 1, MaReport = "B01" };
            dao.SaveTBS_TCReportColValue(giaTri);
            dao.SaveTBS_TCReportColValue(new TBS_TCReportColValues { IDVL = Guid.NewGuid(), IDChiTieu = 10, IDCol = 2, MaReport = "B01" });
            // Counts both values for indicator 10 even though they sit in different columns.
            Assert.Equal(2, dao.ReportChiTieuGroup(10).Count);
            Assert.Equal(2, dao.GetallTBS_TCReportColValues().Count);
            // Column, indicator and report code must all match; Assert.Same holds because the
            // session still caches the saved instance.
            Assert.Same(giaTri, dao.GetTBS_TCReportColValuedvColRepCT(1, 10, "B01"));
            dao.DeLeTeTBS_TCReportColValue(giaTri);
            // A lookup with no match yields null rather than throwing.
            Assert.Null(dao.GetTBS_TCReportColValuedvColRepCT(1, 10, "B01"));

            var dinhNghia = new TBS_TCReportDefinitions { IDD = Guid.NewGuid(), IDChiTieu = 10, IDCol = 1, MaReport = "B01" };
            dao.SaveRowTion(dinhNghia);
            dao.SaveRowTion(new TBS_TCReportDefinitions { IDD = Guid.NewGuid(), IDChiTieu = 10, IDCol = 1, MaReport = "B02" });
            Assert.Equal(2, dao.GetallTBS_TCReportDefinitions().Count);
            // The B02 definition shares indicator and column, so only MaReport excludes it.
            Assert.Same(dinhNghia, dao.GetallTBS_TCReportDefinitions(10, 1, "B01").Single());
            Assert.Same(dinhNghia, dao.GetallTBS_TCReportDefinition(dinhNghia.IDD));
            dao.DeleteTBS_TCReportDefinition(dinhNghia);
            Assert.Single(dao.GetallTBS_TCReportDefinitions());

            Guid dong = Guid.NewGuid();
            var nct = new TBS_NCTColValue { ID = Guid.NewGuid(), IDRow = dong };
            // An empty list is accepted and adds nothing.
            dao.Savelistrow(new List<TBS_NCTColValue>());
            dao.Savelistrow(new List<TBS_NCTColValue> { nct, new TBS_NCTColValue { ID = Guid.NewGuid(), IDRow = Guid.NewGuid() } });
            // Filters by IDRow, so the second value with its own random IDRow is left out.
            Assert.Same(nct, dao.GetDaTaNctColVaLue(dong).Single());
            dao.DeleteNCTColValue(nct);
            Assert.Empty(dao.GetDaTaNctColVaLue(dong));
        }
    }
}
