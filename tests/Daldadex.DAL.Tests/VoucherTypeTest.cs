/*
 * Checks the voucher-type DAO and its detail-link DAO. Three types with parent, view, system,
 * delete and STT settings are saved and looked up. Rows of several kinds are then linked to them,
 * and each delete method is checked against direct LINQ queries. The last step saves a link to a
 * type that was never saved and expects the resulting GenericADOException.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Daldadex.Common.Entity;
using NHibernate.Exceptions;
using NHibernate.Linq;
using Xunit;

namespace Daldadex.DAL.Tests
{
    public class VoucherTypeTest : DaoTest
    {
        [Fact]
        public void VoucherTypesAndTheirLinkedRows()
        {
            var dao = new DM_LoaiChungTuDao(Session, Stateless);
            // PT is a visible system type at STT 2, PC a hidden child of PT at STT 1, and ACRKT a
            // child of PT at STT 3 with IsDelete set.
            var thu = new DM_LoaiChungTu { ID = Guid.NewGuid(), Ma = "PT", IsView = true, STT = 2, IsSystem = true };
            var chi = new DM_LoaiChungTu { ID = Guid.NewGuid(), Ma = "PC", IsView = false, STT = 1, Cha = thu.ID };
            var tongHop = new DM_LoaiChungTu { ID = Guid.NewGuid(), Ma = "ACRKT", STT = 3, Cha = thu.ID, IsDelete = true };
            dao.SaveRow(thu);
            dao.SaveAll(new List<DM_LoaiChungTu> { chi, tongHop });
            Session.Clear();

            Assert.Equal("PT", dao.GetLoaiChungTuDVID(thu.ID).Ma);
            Assert.Equal("PT", dao.GetLoaiChungTuByID(thu.ID).Single().Ma);
            Assert.Equal("PC", dao.GetLoaiChungTuTheoMa("PC").Ma);
            Assert.Equal("PC", dao.GetLoaiCTByMa("PC").Single().Ma);
            // The result order PT, PC follows neither the requested order nor STT.
            Assert.Equal(new[] { "PT", "PC" }, dao.GetLoaiChungTuTheoDSMa(new List<string> { "PC", "PT" }).Select(l => l.Ma));
            Assert.Equal("PC", dao.GetLoaiChungTuTheoDSMa_isview(new List<string> { "PC", "PT" }, false).Ma);
            Assert.Equal(2, dao.GetLoaiChungTuDVCheck(new List<Guid> { thu.ID, chi.ID }).Count);
            // PC and ACRKT both name PT as parent.
            Assert.Equal(2, dao.GetLoaiChungTuTheoCha(thu.ID).Count);
            Assert.Equal(tongHop.ID, dao.GetLoaiChungTuDVMaTongHop().ID);
            Assert.Equal(new[] { "PT", "PC", "ACRKT" }, dao.GetAllTypeVourcher().Select(l => l.Ma));
            // Drops ACRKT and returns PC, PT in STT order; GetAllCha keeps all three in that
            // order.
            Assert.Equal(new[] { "PC", "PT" }, dao.GetSortTypeVourcher().Select(l => l.Ma));
            Assert.Equal(new[] { "PC", "PT", "ACRKT" }, dao.GetAllCha().Select(l => l.Ma));
            // PT is the only type without a parent.
            Assert.Equal("PT", dao.GetCha().Single().Ma);
            Assert.Equal(3, dao.GetAllLoaiChungTu().Count);
            Assert.Equal(3, dao.GetLoaiChungTu().Count);
            // "pt" finds PT, but the given ID is excluded, so PT's own ID yields nothing.
            Assert.Empty(dao.getTaiKhoanByMa("pt", thu.ID));
            Assert.Equal("PT", dao.getTaiKhoanByMa("pt", chi.ID).Single().Ma);
            // Reloaded after the clear so the links below reference persistent instances;
            // GetIsSystem then gives 1 for PT and 0 for PC.
            thu = dao.GetLoaiChungTuDVID(thu.ID);
            chi = dao.GetLoaiChungTuDVID(chi.ID);
            Assert.Equal(1, dao.GetIsSystem(thu));
            Assert.Equal(0, dao.GetIsSystem(chi));

            var tk111 = TaiKhoan("111");
            var tk131 = TaiKhoan("131");
            new DM_TaiKhoanDao(Session, Stateless).SaveAll(new List<DM_TaiKhoan> { tk111, tk131 });
            // PT links 111 at +1 and 131 at -1; PC links 111 at -1.
            dao.SaveLoaiCTTK(new List<DM_LoaiChungTuTK>
            {
                new DM_LoaiChungTuTK { ID = Guid.NewGuid(), DM_LoaiChungTu = thu, DM_TaiKhoan = tk111, HeSo = 1 },
                new DM_LoaiChungTuTK { ID = Guid.NewGuid(), DM_LoaiChungTu = thu, DM_TaiKhoan = tk131, HeSo = -1 },
                new DM_LoaiChungTuTK { ID = Guid.NewGuid(), DM_LoaiChungTu = chi, DM_TaiKhoan = tk111, HeSo = -1 }
            });
            var an = new DMS_ChungTuReport { ID = Guid.NewGuid(), MA = "AN", AN = 1, LOAI = 0 };
            var phieu = new DMS_ChungTuReport { ID = Guid.NewGuid(), MA = "PHIEU", LOAI = 0 };
            var soCai = new DMS_ChungTuReport { ID = Guid.NewGuid(), MA = "SOCAI", LOAI = 1 };
            var reportDao = new DMS_ChungTuReportDao(Session, Stateless);
            foreach (var r in new[] { an, phieu, soCai }) reportDao.SaveRow(r);
            reportDao.SaveAll(new[] { an, phieu, soCai }.Select(r => new DM_LoaiChungTuReport { ID = Guid.NewGuid(), DM_LoaiChungTu = thu, DMS_ChungTuReport = r }).ToList());
            var nhom = Nhom("KH");
            var nhomCha = new DMS_NhomChiTiet { ID = Guid.NewGuid(), Ma = "DT", TrangThaiCha = true, DMS_NhomType = nhom.DMS_NhomType };
            new DMS_NhomChiTietDao(Session, Stateless).SaveRowList(new List<DMS_NhomChiTiet> { nhomCha });
            var chiTietDao = new DM_LoaiChungTuChiTietDao(Session, Stateless);
            var lctct = new DM_LoaiChungTuChiTiet { ID = Guid.NewGuid(), DM_LoaiChungTu = thu, DMS_NhomChiTiet = nhom };
            chiTietDao.SaveAll(new List<DM_LoaiChungTuChiTiet> { lctct, new DM_LoaiChungTuChiTiet { ID = Guid.NewGuid(), DM_LoaiChungTu = chi, DMS_NhomChiTiet = nhom } });
            var ct = ChungTu(thu, "PT01", DateTime.Today, null);
            new TB_ChungTuDao(Session, Stateless).SaveChungTu(ct);
            Save(new TB_NghiepVu { IDNghiepVu = Guid.NewGuid(), Ten = "Thu tiền", DM_LoaiChungTu = chi },
                new DMS_DinhKhoanMau { ID = Guid.NewGuid(), DM_LoaiChungTu = chi });

            Assert.Equal(2, dao.listChungTuTK(thu).Count);
            Assert.Equal(3, dao.listChungTuReport(thu).Count);
            Assert.Same(lctct, dao.listChungTuChitiet(thu).Single());
            // 111 is linked to both types.
            Assert.Equal(2, dao.ListDetailAccount(tk111).Count);
            Assert.Equal(2, dao.ListDetailChungTu(thu).Count);
            // SOCAI is the only LOAI 1 row. With LOAI 0 over both types, PHIEU is returned but AN,
            // which has AN = 1, is not.
            Assert.Equal("SOCAI", dao.ListReport(thu, 1).Single().MA);
            Assert.Equal("PHIEU", dao.ListReport(new List<DM_LoaiChungTu> { thu, chi }, 0).Single().MA);
            // Here AN is included next to PHIEU, while SOCAI, with LOAI 1, is not.
            Assert.Equal(new[] { "AN", "PHIEU" }, dao.ListDMSChungTuReport(thu).Select(r => r.MA).OrderBy(m => m));
            // 1 for PT, which has the voucher ct, and 0 for PC, which has none.
            Assert.Equal(1, dao.IExistGenerate(thu));
            Assert.Equal(0, dao.IExistGenerate(chi));
            Assert.Equal(1, dao.CountTBChungTu(thu));
            Assert.Equal("PT", dao.GetByCT(ct).Ma);
            // Both detail links point to group KH, which comes back once; DT is not linked yet.
            Assert.Equal("KH", chiTietDao.ListDM_ChiTiet().Single().Ma);
            Assert.Same(lctct, chiTietDao.GetListCTChitet(thu).Single());

            // Removes PT's -1 link to 131, leaving the +1 link, which DelAll then removes by ID.
            dao.DeleteChungTuTKByLCT(thu, -1);
            Assert.Equal(new[] { 1 }, dao.listChungTuTK(thu).Select(t => t.HeSo));
            dao.DelAll(dao.listChungTuTK(thu).Single().ID);
            // These calls clear PC's account link, its TB_NghiepVu and DMS_DinhKhoanMau rows, all
            // of PT's report links and PC's detail link, leaving only PT's detail link.
            dao.DeleteCT_LCTTaiKhoan(chi);
            dao.DeleteCT_NghiepVu(chi);
            dao.DeleteCT_DinhKhoanMau(chi);
            dao.DeleteCT_LCTReport(thu);
            dao.DeleteChungTuChiTiet(chi);
            Assert.Empty(Session.Query<DM_LoaiChungTuTK>());
            Assert.Empty(Session.Query<TB_NghiepVu>());
            Assert.Empty(Session.Query<DMS_DinhKhoanMau>());
            Assert.Empty(Session.Query<DM_LoaiChungTuReport>());
            Assert.Equal(thu.ID, Session.Query<DM_LoaiChungTuChiTiet>().Single().DM_LoaiChungTu.ID);
            // PC is linked to DT. Deleting by group ID then removes PT's KH link, and the DT link
            // goes by its own ID.
            chiTietDao.SaveAll(new List<DM_LoaiChungTuChiTiet> { new DM_LoaiChungTuChiTiet { ID = Guid.NewGuid(), DM_LoaiChungTu = chi, DMS_NhomChiTiet = nhomCha } });
            chiTietDao.DeleteChungTuChiTiet(nhom.ID);
            chiTietDao.DeleteByIdDMChiTiet(Session.Query<DM_LoaiChungTuChiTiet>().Single().ID);
            Assert.Empty(Session.Query<DM_LoaiChungTuChiTiet>());
            // Removing ACRKT leaves PT and PC.
            dao.DeleteDMLoaiChungTu(tongHop.ID);
            Assert.Equal(2, Session.Query<DM_LoaiChungTu>().Count());
            // The link names a type ID that was never saved and no report, and the save fails with
            // GenericADOException.
            Assert.Throws<GenericADOException>(() => reportDao.SaveAll(new List<DM_LoaiChungTuReport> { new DM_LoaiChungTuReport { ID = Guid.NewGuid(), DM_LoaiChungTu = new DM_LoaiChungTu { ID = Guid.NewGuid() } } }));
        }
    }
}
