/*
 * Checks the fixed-asset DAO. Two assets, XE and its child MAY, sit in a type-4 group, and one
 * other asset sits in a type-1 group. The test saves each asset first as a catalogue detail and
 * then as an asset row with the same key. It then checks the tree lookups, the depreciation rows
 * and their config, and the posting of depreciation to a voucher. It also checks which assets show
 * up on entries of account 2111, and finally deletes an asset.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Daldadex.Common.Entity;
using NHibernate.Linq;
using Xunit;

namespace Daldadex.DAL.Tests
{
    public class FixedAssetTest : DaoTest
    {
        [Fact]
        public void FixedAssetsAndDepreciation()
        {
            var dao = new DM_ChiTietTaiSanDao(Session, Stateless);
            var nhom = Nhom("TSCD", 4);
            var nhomKhac = Nhom("KH", 1);
            var ctXe = ChiTiet(nhom, "XE");
            // MAY's MaAo "XE^MAY" and Cha = XE make it XE's child.
            var ctMay = ChiTiet(nhom, "MAY", "XE^MAY", ctXe.ID);
            var ctKhac = ChiTiet(nhomKhac, "K");
            dao.SaveCT(ctXe);
            dao.SaveCT(ctMay);
            dao.SaveCT(ctKhac);
            // Each asset row reuses the key of its catalogue detail.
            var xe = new DM_ChiTietTaiSan { ID = ctXe.ID, Ma = "XE", MaAo = "XE", IDNhom = nhom.ID };
            var may = new DM_ChiTietTaiSan { ID = ctMay.ID, Ma = "MAY", MaAo = "XE^MAY", Cha = xe.ID, IDNhom = nhom.ID };
            var tsKhac = new DM_ChiTietTaiSan { ID = ctKhac.ID, Ma = "K", MaAo = "K", IDNhom = nhomKhac.ID };
            dao.SaveRowChiTietTaiSan(xe);
            dao.SaveListChiTietTaiSan(new List<DM_ChiTietTaiSan> { may, tsKhac });
            Session.Clear();
            var nhomTS = Session.Get<DMS_NhomChiTiet>(nhom.ID);

            // Only the assets of group nhom, in MaAo order. K belongs to nhomKhac.
            Assert.Equal(new[] { "XE", "XE^MAY" }, dao.getDMChiTaiSan(nhomTS).Select(t => t.MaAo));
            Assert.Equal("XE", dao.getDMChiTietTaiSanByID(xe).Single().Ma);
            Assert.Equal("MAY", dao.getDMChiTietTaiSanByIDChiTiet(may.ID).Single().Ma);
            Assert.Equal("XE", dao.getDMChiTietTaiSanByTypeID(xe.ID).Ma);
            // tsKhac sits in a group of type T1 rather than T4, and nothing is expected for it.
            Assert.Null(dao.getDMChiTietTaiSanByTypeID(tsKhac.ID));
            Assert.Equal(may.ID, dao.getDMCTTaiSanByMa("MAY", nhom.ID, xe.ID).Single().ID);
            Assert.Equal("MAY", dao.getDMCTTaiSanByKacID(xe.ID, nhomTS).Single().Ma);
            // The subtree rooted at code "XE": XE itself and XE^MAY.
            Assert.Equal(2, dao.GetDMCayThuMucTaiSan("XE", nhomTS).Count);
            Assert.Equal(2, dao.GetDMChitiettaisanDVMaAo(xe).Count);

            // Builds a depreciation row for asset ts with KYTINH ky and THANG thang.
            var kh = new Func<DM_ChiTietTaiSan, int, int, DM_TaiSanKhauHao>((ts, ky, thang) =>
                new DM_TaiSanKhauHao { IdKhauHao = Guid.NewGuid(), DM_ChiTietTaiSan = ts, KYTINH = ky, THANG = thang });
            var dauKy = kh(xe, 0, 0);
            // Six rows in all: XE periods 0 and 1, and MAY periods 0, 1, 13 and 2.
            dao.SaveKhaoHao(new List<DM_TaiSanKhauHao> { dauKy, kh(xe, 1, 1), kh(may, 0, 0), kh(may, 1, 1), kh(may, 13, 13), kh(may, 2, 2) });
            dao.SaveCauHinh(new List<DM_TaiSanCauHinh>
            {
                new DM_TaiSanCauHinh { IDCauHinh = Guid.NewGuid(), DM_ChiTiet = ctXe, DM_TaiSanKhauHao = dauKy, Loai = "TSCD" },
                new DM_TaiSanCauHinh { IDCauHinh = Guid.NewGuid(), DM_ChiTiet = ctMay, Loai = "TSCD" }
            });
            Assert.Equal(2, dao.GetTaiSanCauHinh("TSCD").Count);
            // Removes XE's config, so MAY's is the only one left.
            dao.DeleteCH(xe);
            Assert.Equal(ctMay.ID, dao.GetTaiSanCauHinh("TSCD").Single().DM_ChiTiet.ID);

            var lct = new DM_LoaiChungTu { ID = Guid.NewGuid(), Ma = "KH" };
            var ct = ChungTu(lct, "KH01", DateTime.Today, null);
            new DM_LoaiChungTuDao(Session, Stateless).SaveRow(lct);
            new TB_ChungTuDao(Session, Stateless).SaveChungTu(ct);
            // Rows with KYTINH 1 are expected to take ct's key, as the check below shows.
            new TB_ChungTuDao(Session, Stateless).UpdateTSKhauHao(ct, 1, 1);
            dao.Delete(xe);
            dao.Delete(2, 2);
            // Clearing makes the query below read the depreciation rows from the database.
            Session.Clear();
            var conLai = Session.Query<DM_TaiSanKhauHao>().ToList();
            // Of the six rows, XE 0, MAY 13 and MAY 2 are gone after the deletes above. The
            // strings sort as "MAY 0", "MAY 1", "XE 1".
            Assert.Equal(new[] { "MAY 0", "MAY 1", "XE 1" }, conLai.Select(k => k.DM_ChiTietTaiSan.Ma + " " + k.KYTINH).OrderBy(k => k));
            // Rows of period 1 carry ct's key and all others carry none.
            Assert.All(conLai, k => Assert.Equal(k.KYTINH == 1 ? ct.IDChungTu : (Guid?)null, k.IDCHUNGTU));

            var tk2111 = TaiKhoan("2111");
            var tk2141 = TaiKhoan("2141");
            new DM_TaiKhoanDao(Session, Stateless).SaveAll(new List<DM_TaiKhoan> { tk2111, tk2141 });
            var no = DinhKhoan(ct, tk2111, 100, 1);
            var co = DinhKhoan(ct, tk2111, 100, -1);
            var khacTK = DinhKhoan(ct, tk2141, 100, 1);
            new TB_DinhKhoanDao(Session, Stateless).SaveAll(new List<TB_DinhKhoan> { no, co, khacTK });
            // One row per entry, in the order no, co, khacTK.
            var rows = new[] { no, co, khacTK }.Select(d => new TB_ChiTietRow { IDChiTietRow = Guid.NewGuid(), TB_DinhKhoan = d }).ToList();
            new TB_ChiTietRowDao(Session, Stateless).SaveAll(rows);
            new TB_ChiTietDao(Session, Stateless).SaveAll(new List<TB_ChiTiet>
            {
                new TB_ChiTiet { IDChiTiet = Guid.NewGuid(), TB_ChiTietRow = rows[0], DM_ChiTiet = Session.Load<DM_ChiTiet>(xe.ID) },
                new TB_ChiTiet { IDChiTiet = Guid.NewGuid(), TB_ChiTietRow = rows[1], DM_ChiTiet = Session.Load<DM_ChiTiet>(may.ID) },
                new TB_ChiTiet { IDChiTiet = Guid.NewGuid(), TB_ChiTietRow = rows[2], DM_ChiTiet = Session.Load<DM_ChiTiet>(may.ID) }
            });
            // XE sits on the HeSo 1 entry of 2111. MAY sits only on the -1 entry and on 2141, and
            // is expected to be left out.
            Assert.Equal("XE", dao.ListTaiSanPS("211", nhom.ID).Single().Ma);

            dao.DeleteDMChiTietTaiSan(tsKhac);
            // xe and may remain after tsKhac is deleted.
            Assert.Equal(2, Session.Query<DM_ChiTietTaiSan>().Count());
            Save(new DMS_KhauHao { ID = Guid.NewGuid() });
            Assert.Single(new DMS_KhauHaoDao(Session, Stateless).GetListKhauHao());
        }
    }
}
