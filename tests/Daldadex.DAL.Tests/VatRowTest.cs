/*
 * Builds three vouchers with two entries each, detail rows on two of the entries, item links on
 * those rows and three ext rows. It then checks the ext-row DAO's queries, its tax update and its
 * deletes. Account 133 carries the IsThue registration. The flag strings on vouchers and ext rows
 * decide which records each query picks up.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Daldadex.Common.Entity;
using NHibernate.Linq;
using Xunit;

namespace Daldadex.DAL.Tests
{
    public class VatRowTest : DaoTest
    {
        [Fact]
        public void VatRowsOfPostedVouchers()
        {
            var dao = new TB_ExtRowDao(Session, Stateless);
            var tk133 = TaiKhoan("133");
            var tk1331 = TaiKhoan("1331", "133^1331");
            var tk111 = TaiKhoan("111");
            new DM_TaiKhoanDao(Session, Stateless).SaveAll(new List<DM_TaiKhoan> { tk133, tk1331, tk111 });
            new TB_DangKyTaiKhoanDao(Session, Stateless).SaveDangKyTaiKhoan(new List<TB_DangKyTaiKhoan> { new TB_DangKyTaiKhoan { ID = Guid.NewGuid(), DM_TaiKhoan = tk133, Flag = "IsThue" } });
            var lct = new DM_LoaiChungTu { ID = Guid.NewGuid(), Ma = "MH" };
            new DM_LoaiChungTuDao(Session, Stateless).SaveRow(lct);
            var ngay = new DateTime(2026, 4, 10);
            // Saved in the order HD02, HD01, HD03; HD03 alone has Flag SD, the others PS.
            var ct = new[] { "HD02", "HD01", "HD03" }.Select(so => new TB_ChungTu { IDChungTu = Guid.NewGuid(), DM_LoaiChungTu = lct, SoChungTu = so, Flag = so == "HD03" ? "SD" : "PS", NgayGhiSo = ngay, NgayChungTu = ngay }).ToList();
            new TB_ChungTuDao(Session, Stateless).SaveAll(ct);
            // dk holds one pair per voucher in ct order: indices 0 and 1 for HD02, 2 and 3 for
            // HD01, 4 and 5 for HD03, the even index being the tk1331 entry.
            var dk = ct.SelectMany(c => new[]
            {
                DinhKhoan(c, tk1331, 10, 1),
                DinhKhoan(c, tk111, 10, -1)
            }).ToList();
            new TB_DinhKhoanDao(Session, Stateless).SaveAll(dk);
            // rows[0] sits on HD02's tk1331 entry and rows[1] on HD03's.
            var rows = new[] { dk[0], dk[4] }.Select(d => new TB_ChiTietRow { IDChiTietRow = Guid.NewGuid(), TB_DinhKhoan = d }).ToList();
            new TB_ChiTietRowDao(Session, Stateless).SaveAll(rows);
            var tt60 = Nhom("TT60");
            var khach = Nhom("KH");
            var thue10 = ChiTiet(tt60, "10%");
            var thue5 = ChiTiet(tt60, "05%");
            var kh = ChiTiet(khach, "KH01");
            new DM_ChiTietDao<DM_ChiTiet>(Session, Stateless).SavelistDMCT(new List<DM_ChiTiet> { thue10, thue5, kh });
            new TB_ChiTietDao(Session, Stateless).SaveAll(new List<TB_ChiTiet>
            {
                new TB_ChiTiet { IDChiTiet = Guid.NewGuid(), TB_ChiTietRow = rows[0], DM_ChiTiet = thue10 },
                new TB_ChiTiet { IDChiTiet = Guid.NewGuid(), TB_ChiTietRow = rows[0], DM_ChiTiet = kh },
                new TB_ChiTiet { IDChiTiet = Guid.NewGuid(), TB_ChiTietRow = rows[1], DM_ChiTiet = thue5 }
            });
            var vat = new TB_ExtRow { IDExtRow = Guid.NewGuid(), TB_ChiTietRow = rows[0], DM_ChiTiet = kh, Flag = "IsThue", NgayGhiSo = ngay, NgayHoaDon = ngay };
            var vatKhac = new TB_ExtRow { IDExtRow = Guid.NewGuid(), TB_ChiTietRow = rows[1], DM_ChiTiet = kh, Flag = "IsThue", NgayGhiSo = ngay, NgayHoaDon = ngay.AddDays(-1) };
            // nhap has no detail row, a null Flag and a posting date one month later.
            var nhap = new TB_ExtRow { IDExtRow = Guid.NewGuid(), Flag = null, NgayGhiSo = ngay.AddMonths(1), NgayHoaDon = ngay };
            dao.SaveAll(new List<TB_ExtRow> { vat, vatKhac });
            dao.SaveRow(nhap);
            Session.Clear();

            // HD01 is returned: unlike HD02 its tk1331 entry has no detail row, and unlike HD03 it
            // is not flagged SD.
            Assert.Equal("HD01", dao.VoucherTax("IsThue").Single().SoChungTu);
            Assert.Empty(dao.VoucherTax("IsKhac"));
            Assert.Equal(rows[0].IDChiTietRow, dao.ListTaiKhoanVAT("HD02", "IsThue").Single().IDChiTietRow);
            // Returns dk[2], HD01's tk1331 entry, not its tk111 entry.
            Assert.Equal(dk[2].IDDinhKhoan, dao.listDinhKhoan("HD01", "IsThue").Single().IDDinhKhoan);
            Assert.Equal(3, dao.GetListChungTu("IsThue").Count);
            // Sorted by SoChungTu although HD02 was saved first.
            Assert.Equal(new[] { "HD01", "HD02", "HD03" }, dao.ListChungTu().Select(c => c.SoChungTu));
            // The registered account 133 is returned, not 1331.
            Assert.Equal("133", dao.ListTaiKhoan("IsThue").Single().Ma);
            Assert.Equal(3, dao.GetAll().Count);
            Assert.Equal(vat.IDExtRow, dao.GetByID(rows[0]).Single().IDExtRow);
            // 05% precedes 10% by Ma, and KH01 from the other group is excluded.
            Assert.Equal(new[] { "05%", "10%" }, dao.GetTaxByNhomCT("TT60").Select(c => c.Ma));
            Assert.Equal(nhap.IDExtRow, dao.ListInput("IsThue").Single().IDExtRow);
            // vatKhac's invoice date is a day earlier, so it comes first; nhap is excluded.
            Assert.Equal(new[] { vatKhac.IDExtRow, vat.IDExtRow }, dao.GetExtByDateFlag(4, 2026, "IsThue").Select(e => e.IDExtRow));
            // rows[0] has a TB_ChiTiet linking kh, while rows[1] only links thue5, so it gives 0
            // even though vatKhac pairs kh with rows[1].
            Assert.Equal(1, dao.IExistGenerate(kh, rows[0]));
            Assert.Equal(0, dao.IExistGenerate(kh, rows[1]));
            Assert.Equal("1331", dao.GetListTaiKhoan("1331").Single().Ma);
            Assert.Empty(dao.ListObjects());
            Assert.Empty(dao.ListVatTu());

            // Updates HD02's ext row: vat's item becomes thue10, the tax item linked to rows[0],
            // while vatKhac on HD03 keeps kh.
            dao.UpdateTax(ct[0].IDChungTu);
            Session.Clear();
            Assert.Equal(thue10.ID, Session.Get<TB_ExtRow>(vat.IDExtRow).DM_ChiTiet.ID);
            Assert.Equal(kh.ID, Session.Get<TB_ExtRow>(vatKhac.IDExtRow).DM_ChiTiet.ID);

            // The ext row on rows[0] goes first, then its kh link, leaving thue10. The remaining
            // link and rows[0] itself follow, so only rows[1] and its link survive.
            dao.DeleteByIdExtRow(vat.IDExtRow);
            dao.DeleteTBChiTiet(rows[0], kh);
            Assert.Equal(thue10.ID, Session.Query<TB_ChiTiet>().Single(c => c.TB_ChiTietRow.IDChiTietRow == rows[0].IDChiTietRow).DM_ChiTiet.ID);
            dao.DeleteTBChiTietNotThue(rows[0]);
            dao.DeleteTBChiTietRow(rows[0]);
            Assert.Equal(rows[1].IDChiTietRow, Session.Query<TB_ChiTiet>().Single().TB_ChiTietRow.IDChiTietRow);
            Assert.Equal(rows[1].IDChiTietRow, Session.Query<TB_ChiTietRow>().Single().IDChiTietRow);
        }
    }
}
