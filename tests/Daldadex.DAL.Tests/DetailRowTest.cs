/*
 * Checks the DAOs for entry rows and their detail rows. One voucher is posted with a debit entry
 * on 156 and a credit entry on 331, and each entry gets two rows. Some rows are saved by reference
 * and some as a stub that carries only the key. Each row gets one detail, gao or muoi. The lookups
 * are then checked by entry, by account and by catalogue detail. The rows are deleted in stages
 * until none remain.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Daldadex.Common.Entity;
using NHibernate.Linq;
using Xunit;

namespace Daldadex.DAL.Tests
{
    public class DetailRowTest : DaoTest
    {
        [Fact]
        public void DetailRowsAndTheirDetails()
        {
            var tk156 = TaiKhoan("156");
            var tk331 = TaiKhoan("331");
            new DM_TaiKhoanDao(Session, Stateless).SaveAll(new List<DM_TaiKhoan> { tk156, tk331 });
            var lct = new DM_LoaiChungTu { ID = Guid.NewGuid(), Ma = "NK" };
            new DM_LoaiChungTuDao(Session, Stateless).SaveRow(lct);
            // A null flag overrides the helper's "PS" default.
            var ct = ChungTu(lct, "NK01", DateTime.Today, null);
            new TB_ChungTuDao(Session, Stateless).SaveChungTu(ct);
            // HeSo 1 and -1 mark the debit and credit sides, both 10.
            var no = DinhKhoan(ct, tk156, 10, 1);
            var co = DinhKhoan(ct, tk331, 10, -1);
            new TB_DinhKhoanDao(Session, Stateless).SaveAll(new List<TB_DinhKhoan> { no, co });
            var nhom = Nhom("HH", 1);
            var gao = ChiTiet(nhom, "GAO");
            var muoi = ChiTiet(nhom, "MUOI");
            new DM_ChiTietDao<DM_ChiTiet>(Session, Stateless).SavelistDMCT(new List<DM_ChiTiet> { gao, muoi });
            // Clearing here leaves the entries below referenced as detached instances.
            Session.Clear();

            var dao = new TB_ChiTietRowDao(Session, Stateless);
            var r1 = new TB_ChiTietRow { IDChiTietRow = Guid.NewGuid(), TB_DinhKhoan = no, SOLUONG = 1, HESO = 1 };
            // A new entry instance carrying only no's key, so r2 refers to the same entry as r1.
            var r2 = new TB_ChiTietRow { IDChiTietRow = Guid.NewGuid(), TB_DinhKhoan = new TB_DinhKhoan { IDDinhKhoan = no.IDDinhKhoan } };
            var r3 = new TB_ChiTietRow { IDChiTietRow = Guid.NewGuid(), TB_DinhKhoan = co };
            var r4 = new TB_ChiTietRow { IDChiTietRow = Guid.NewGuid(), TB_DinhKhoan = co };
            dao.SaveAll(new List<TB_ChiTietRow> { r1 });
            dao.SaveAll(new List<TB_ChiTietRow> { r2 }, true);
            dao.SaveRow(r3);
            dao.SaveRow(r4);
            dao.SaveTKQuanLyKhauHao(new TBS_TaiKhoanQuanLyKhauHao { ID = Guid.NewGuid() });
            // The second session can only see the row if the save committed it, not merely queued
            // it in Session.
            using (var other = Session.SessionFactory.OpenSession())
                Assert.Single(other.Query<TBS_TaiKhoanQuanLyKhauHao>());
            new TB_ChiTietRow_TMPDao(Session, Stateless).Save(new List<TB_ChiTietRow_TMP> { new TB_ChiTietRow_TMP { IDChiTietRow = r1.IDChiTietRow } });

            var chiTietDao = new TB_ChiTietDao(Session, Stateless);
            var c1 = new TB_ChiTiet { IDChiTiet = Guid.NewGuid(), TB_ChiTietRow = r1, DM_ChiTiet = gao };
            // A stub row that holds only r2's key stands in for r2 as the parent.
            var c2 = new TB_ChiTiet { IDChiTiet = Guid.NewGuid(), TB_ChiTietRow = new TB_ChiTietRow { IDChiTietRow = r2.IDChiTietRow }, DM_ChiTiet = muoi };
            var c3 = new TB_ChiTiet { IDChiTiet = Guid.NewGuid(), TB_ChiTietRow = r3, DM_ChiTiet = gao };
            var c4 = new TB_ChiTiet { IDChiTiet = Guid.NewGuid(), TB_ChiTietRow = r4, DM_ChiTiet = muoi };
            chiTietDao.SaveAll(new List<TB_ChiTiet> { c1 });
            chiTietDao.SaveAll(new List<TB_ChiTiet> { c2 }, true);
            chiTietDao.SaveAllTB_ChiTiet(new List<TB_ChiTiet> { c3 });
            chiTietDao.SaveRow(c4);
            Session.Clear();
            // The temp row saved earlier is expected to be committed and visible from an
            // independent session.
            using (var other = Session.SessionFactory.OpenSession())
                Assert.Single(other.Query<TB_ChiTietRow_TMP>());

            // r1 and r2 both sit on the debit entry no.
            Assert.Equal(2, dao.HGetByID(no).Count);
            // r3 and r4 are on the entry posted to account code 331.
            Assert.Equal(2, dao.GetAllTB_ChiTietRowDVMaTK("331").Count);
            Assert.Equal(2, dao.GetAllTB_ChiTietRowDVIDTK(tk156.IDTaiKhoan).Count);
            Assert.Equal(gao.ID, dao.GetTb_ChiTietDVIdRow(r1.IDChiTietRow).Single().DM_ChiTiet.ID);
            Assert.Equal(2, dao.GetTB_ChiTietRow(tk331.IDTaiKhoan).Count);
            // gao is attached to both c1 and c3, so either may come back.
            Assert.Contains(chiTietDao.GetTB_ChiTietTheoIDDanhMuc(gao.ID).IDChiTiet, new[] { c1.IDChiTiet, c3.IDChiTiet });
            Assert.Equal(muoi.ID, chiTietDao.GetByID(r2).Single().DM_ChiTiet.ID);
            Assert.Equal(c3.IDChiTiet, chiTietDao.GetByIDRow(gao, r3).Single().IDChiTiet);
            // r3 carries gao only, so asking for muoi on r3 gives nothing.
            Assert.Empty(chiTietDao.GetByIDRow(muoi, r3));
            Assert.Equal(c4.IDChiTiet, chiTietDao.HGetByID(r4).Single().IDChiTiet);
            // c3 and c4 hang off r3 and r4, the two rows of the credit entry co.
            Assert.Equal(2, chiTietDao.ListByAccount(co).Count);
            Assert.Equal(new[] { "GAO", "MUOI" }, chiTietDao.ListChiTiet().Select(c => c.Ma).OrderBy(m => m));

            chiTietDao.DeleteList(chiTietDao.HGetByID(r1));
            chiTietDao.HDelete<TB_ChiTiet>(chiTietDao.HGetByID(r2));
            dao.DeleteList(dao.HGetByID(no).Where(r => r.IDChiTietRow == r1.IDChiTietRow).ToList());
            dao.HDelete<TB_ChiTietRow>(new List<TB_ChiTietRow> { r2 });
            // c1, c2, r1 and r2 are gone, leaving c3, c4, r3 and r4.
            Assert.Equal(2, Session.Query<TB_ChiTiet>().Count());
            Assert.Equal(2, Session.Query<TB_ChiTietRow>().Count());
            chiTietDao.HDelete<TB_ChiTiet>(new List<TB_ChiTiet> { c3, c4 });
            // Takes the row keys as strings in an untyped list.
            dao.DeleteCTRow(new ArrayList { r3.IDChiTietRow.ToString() });
            Assert.Equal(r4.IDChiTietRow, Session.Query<TB_ChiTietRow>().Single().IDChiTietRow);
            dao.DeleteByChiTietRow(r4.IDChiTietRow);
            Assert.Empty(Session.Query<TB_ChiTietRow>());
        }
    }
}
