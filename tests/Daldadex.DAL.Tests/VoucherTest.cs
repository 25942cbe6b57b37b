/*
 * Covers the voucher and entry DAOs in three tests that share one voucher-type field. The first
 * sums signed entry amounts per account. The second lists vouchers by type and year, finds the
 * highest number, checks number clashes, orders all vouchers and counts stock per warehouse from
 * detail rows. The third checks entry lookups, largest amounts and consistency reports, then
 * deletes one voucher's links, rows and entries inside a transaction.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Daldadex.Common.Entity;
using NHibernate.Linq;
using Xunit;

namespace Daldadex.DAL.Tests
{
    public class VoucherTest : DaoTest
    {
        /// <summary>
        /// xUnit creates a new class instance for every test, so each test saves this type with a
        /// fresh ID.
        /// </summary>
        private readonly DM_LoaiChungTu phieuThu = new DM_LoaiChungTu { ID = Guid.NewGuid(), Ma = "PT" };

        [Fact]
        public void BalancePerAccountOfTheExamplesVoucher()
        {
            var taiKhoanDao = new DM_TaiKhoanDao(Session, Stateless);
            var tienMat = TaiKhoan("111");
            var doanhThu = TaiKhoan("511");
            var tienGui = TaiKhoan("112");
            taiKhoanDao.SaveAll(new List<DM_TaiKhoan> { tienMat, doanhThu, tienGui });
            new DM_LoaiChungTuDao(Session, Stateless).SaveRow(phieuThu);
            var chungTuDao = new TB_ChungTuDao(Session, Stateless);
            var ct = ChungTu(phieuThu, "PT0001", new DateTime(2026, 12, 10));
            chungTuDao.SaveChungTu(ct);
            // Five billion plus 0.5 checks that the sum keeps full decimal precision.
            new TB_DinhKhoanDao(Session, Stateless).SaveAll(new List<TB_DinhKhoan>
            {
                DinhKhoan(ct, tienMat, 5000000000m, 1), DinhKhoan(ct, doanhThu, 5000000000m, -1), DinhKhoan(ct, tienMat, 0.5m, 1)
            });

            // 111 has +5000000000 and +0.5, giving 5000000000.5; 511 has one entry with sign -1;
            // 112 has none and gives 0, not null.
            Assert.Equal(5000000000.5m, chungTuDao.SoDuTK(tienMat));
            Assert.Equal(-5000000000m, chungTuDao.SoDuTK(doanhThu));
            Assert.Equal(0m, chungTuDao.SoDuTK(tienGui));
            Assert.Equal("PT0001", chungTuDao.ListBy(phieuThu, 2026).Single().SoChungTu);
        }

        [Fact]
        public void VouchersListedCheckedAndStockCounted()
        {
            var dao = new TB_ChungTuDao(Session, Stateless);
            var phieuChi = new DM_LoaiChungTu { ID = Guid.NewGuid(), Ma = "PC" };
            new DM_LoaiChungTuDao(Session, Stateless).SaveAll(new List<DM_LoaiChungTu> { phieuThu, phieuChi });
            // The set mixes KC_LAI and null flags, an SD voucher, one from the prior year and a
            // same-numbered PT01 under the other type.
            var pt2 = ChungTu(phieuThu, "PT02", new DateTime(2026, 3, 1));
            var pt1 = ChungTu(phieuThu, "PT01", new DateTime(2026, 3, 1), "KC_LAI");
            var pt0 = ChungTu(phieuThu, "PT00", new DateTime(2026, 1, 5), null);
            var soDu = ChungTu(phieuThu, "PT03", new DateTime(2026, 1, 1), "SD");
            var namTruoc = ChungTu(phieuThu, "PT09", new DateTime(2025, 12, 31));
            var chi = ChungTu(phieuThu, "PT01", new DateTime(2026, 2, 1));
            // A new object holding only phieuChi's ID moves this voucher to the other type.
            chi.DM_LoaiChungTu = new DM_LoaiChungTu { ID = phieuChi.ID };
            dao.SaveAll(new List<TB_ChungTu> { pt2, pt1, pt0, soDu, namTruoc, chi });
            Session.Clear();

            // Excludes the SD voucher, the prior-year one and the other type's PT01, but keeps the
            // KC_LAI and null flags.
            Assert.Equal(new[] { "PT00", "PT01", "PT02" }, dao.ListBy(phieuThu, 2026).Select(c => c.SoChungTu));
            // The highest number of the type is taken across years: PT09, from the prior year.
            Assert.Equal("PT09", dao.HGetMaxCT(phieuThu));
            // Counts same-type vouchers with that number other than the given ID: 1 with a random
            // ID, 0 with pt1's own; the other type's PT01 never counts.
            Assert.Equal(1, dao.isExist(phieuThu, "PT01", Guid.NewGuid()));
            Assert.Equal(0, dao.isExist(phieuThu, "PT01", pt1.IDChungTu));
            Assert.Equal(phieuChi.ID, dao.GetLoaiChungTuTheoMa("PC").ID);
            // Ordered by date across both types: the prior-year voucher, the SD one, PT00, then
            // chi. Only four are taken because pt1 and pt2 share a date.
            Assert.Equal(new[] { "PT09", "PT03", "PT00", "PT01" }, dao.GetAllChungTu().Take(4).Select(c => c.SoChungTu));
            dao.Delete(namTruoc);
            Assert.Equal(5, dao.GetAllChungTu().Count);

            var tk156 = TaiKhoan("156");
            new DM_TaiKhoanDao(Session, Stateless).saveRow(tk156);
            var nhom = Nhom("HH", 1);
            var hang = ChiTiet(nhom, "GAO");
            var khoA = ChiTiet(nhom, "KHOA");
            var khoB = ChiTiet(nhom, "KHOB");
            new DM_ChiTietDao<DM_ChiTiet>(Session, Stateless).SavelistDMCT(new List<DM_ChiTiet> { hang, khoA, khoB });
            // Session.Get reloads pt2 after the clear so the entry references a persistent
            // voucher.
            var dk = DinhKhoan(Session.Get<TB_ChungTu>(pt2.IDChungTu), tk156, 0, 1);
            new TB_DinhKhoanDao(Session, Stateless).SaveDinhKhoan(dk);
            var rowDao = new TB_ChiTietRowDao(Session, Stateless);
            var chiTiet = new List<TB_ChiTiet>();
            // Each row links one item and one warehouse: +10 and -2.5 in khoA, +4 in khoB.
            foreach (var (soLuong, heSo, kho) in new[] { (10m, 1, khoA), (2.5m, -1, khoA), (4m, 1, khoB) })
            {
                var row = new TB_ChiTietRow { IDChiTietRow = Guid.NewGuid(), TB_DinhKhoan = dk, SOLUONG = soLuong, HESO = heSo };
                rowDao.SaveRow(row);
                chiTiet.Add(new TB_ChiTiet { IDChiTiet = Guid.NewGuid(), TB_ChiTietRow = row, DM_ChiTiet = hang });
                chiTiet.Add(new TB_ChiTiet { IDChiTiet = Guid.NewGuid(), TB_ChiTietRow = row, DM_ChiTiet = kho });
            }
            new TB_ChiTietDao(Session, Stateless).SaveAll(chiTiet);
            // SOLUONG times HESO is summed per item and warehouse: khoA gives 10 - 2.5 = 7.5, khoB
            // gives 4, and with no warehouse 7.5 + 4 = 11.5.
            Assert.Equal(7.5m, dao.TonKho(khoA.ID.ToFireBird(), hang.ID.ToFireBird()));
            Assert.Equal(4m, dao.TonKho(khoB.ID.ToFireBird(), hang.ID.ToFireBird()));
            Assert.Equal(11.5m, dao.TonKho(null, hang.ID.ToFireBird()));
        }

        [Fact]
        public void JournalEntriesAndTheirChecks()
        {
            var dao = new TB_DinhKhoanDao(Session, Stateless);
            var tk111 = TaiKhoan("111");
            var tk511 = TaiKhoan("511");
            new DM_TaiKhoanDao(Session, Stateless).SaveAll(new List<DM_TaiKhoan> { tk111, tk511 });
            new DM_LoaiChungTuDao(Session, Stateless).SaveRow(phieuThu);
            var ngay = new DateTime(2026, 5, 1);
            // PT01 is balanced, and the first PT02 has a document date a day after posting. A
            // second PT02 repeats the number, PT03 has 70 debit against 90 credit, and PT04 is
            // balanced at 5.
            var tot = ChungTu(phieuThu, "PT01", ngay);
            var lechNgay = ChungTu(phieuThu, "PT02", ngay);
            lechNgay.NgayChungTu = ngay.AddDays(1);
            var trung = ChungTu(phieuThu, "PT02", ngay);
            var lechTien = ChungTu(phieuThu, "PT03", ngay);
            var thieuChiTiet = ChungTu(phieuThu, "PT04", ngay);
            new TB_ChungTuDao(Session, Stateless).SaveAll(new List<TB_ChungTu> { tot, lechNgay, trung, lechTien, thieuChiTiet });

            var totNo = DinhKhoan(tot, tk111, 100, 1);
            dao.SaveAll(new List<TB_DinhKhoan> { totNo, DinhKhoan(thieuChiTiet, tk111, 5, 1), DinhKhoan(thieuChiTiet, tk511, 5, -1) });
            dao.SaveDinhKhoan(DinhKhoan(tot, tk511, 100, -1));
            // Entries go in through four save paths; Flush writes the pending ones before the
            // lookups below.
            dao.Save(DinhKhoan(lechTien, tk111, 70, 1), true);
            var lechCo = dao.Save(DinhKhoan(lechTien, tk511, 90, -1));
            Session.Flush();
            // PT04 gets a row on its first entry only and no TB_ChiTiet, while PT01's row gets the
            // khach link below.
            new TB_ChiTietRowDao(Session, Stateless).SaveAll(new List<TB_ChiTietRow>
            {
                new TB_ChiTietRow { IDChiTietRow = Guid.NewGuid(), TB_DinhKhoan = totNo },
                new TB_ChiTietRow { IDChiTietRow = Guid.NewGuid(), TB_DinhKhoan = dao.HGetByID(thieuChiTiet).First() }
            });
            var nhom = Nhom("KH", 1);
            var khach = ChiTiet(nhom, "KH01");
            new DM_ChiTietDao<DM_ChiTiet>(Session, Stateless).SaveRow(khach);
            new TB_ChiTietDao(Session, Stateless).SaveRow(new TB_ChiTiet { IDChiTiet = Guid.NewGuid(), TB_ChiTietRow = new TB_ChiTietRowDao(Session, Stateless).HGetByID(totNo).Single(), DM_ChiTiet = khach });
            Session.Clear();

            Assert.Equal(2, dao.HGetByID(tot.IDChungTu).Count);
            Assert.Equal(2, dao.HGetByID(lechTien).Count);
            Assert.Equal(new[] { 5m, 90m, 100m }, dao.GetDinhKhoanDVIDTKHeSo(tk511.IDTaiKhoan, -1).Select(d => d.SoTien).OrderBy(t => t));
            // The largest single amount, not a sum: 511's credits are 5, 90 and 100, so the result
            // is 100; with no match the result is 0.
            Assert.Equal(100m, dao.LoadTongTienMax("511", -1));
            Assert.Equal(new[] { 5m, 70m, 100m }, dao.GetDinhKhoanDVIDTKHeSo(tk111.IDTaiKhoan, 1).Select(d => d.SoTien).OrderBy(t => t));
            Assert.Equal(100m, dao.LoadTongTienMax("111", 1));
            Assert.Empty(dao.GetDinhKhoanDVIDTKHeSo(tk511.IDTaiKhoan, 1));
            Assert.Equal(0m, dao.LoadTongTienMax("511", 1));
            Assert.Equal(3, dao.ListReflect(new[] { "111" }).Count);
            // Only the PT02 whose document and posting dates differ is reported, not its
            // same-numbered twin.
            Assert.Equal("PT02", dao.ListVoucherDate().Single().SoChungTu);
            Assert.Equal(new[] { lechNgay.IDChungTu, trung.IDChungTu }.OrderBy(i => i), dao.ListDoubleVoucher().Select(c => c.IDChungTu).OrderBy(i => i));
            // PT03 alone has unequal sides, 70 against 90.
            Assert.Equal("PT03", dao.ListNotBalance().Single().SoChungTu);
            Assert.Equal("PT04", dao.ListNotDetail().Single().SoChungTu);

            // A CO_DinhKhoan carrying only the ID is enough to delete PT03's 90 credit.
            dao.Delete(new List<CO_DinhKhoan> { new CO_DinhKhoan { IDDinhKhoan = lechCo.IDDinhKhoan } });
            // Deletes PT01's detail links, then its rows, then its entries, each before the
            // records they point to.
            using (var tx = Session.BeginTransaction())
            {
                new TB_ChiTietDao(Session, Stateless).Delete(tot);
                new TB_ChiTietRowDao(Session, Stateless).Delete(tot);
                dao.Delete(tot);
                tx.Commit();
            }
            // What is left is PT03's 70 debit and PT04's two entries.
            Assert.Equal(new[] { "PT03", "PT04", "PT04" }, Session.Query<TB_DinhKhoan>().Select(d => d.TB_ChungTu.SoChungTu).OrderBy(s => s));
        }
    }
}
