/*
 * Covers DM_TaiKhoanDao. The first test builds a small chart of accounts through four different
 * save methods and checks the lookups and filtered lists. The second test attaches detail groups,
 * registrations, voucher-type links, business entries and postings to the accounts. It then checks
 * the queries that span them, and finally deletes each kind of link and verifies what remains in
 * the database.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Daldadex.Common.Entity;
using NHibernate.Linq;
using Xunit;

namespace Daldadex.DAL.Tests
{
    public class AccountTest : DaoTest
    {
        [Fact]
        public void ChartOfAccounts()
        {
            var dao = new DM_TaiKhoanDao(Session, Stateless);
            var tk111 = TaiKhoan("111");
            var tk1111 = TaiKhoan("1111", "111^1111");
            var tk131 = TaiKhoan("131");
            var tk1311 = TaiKhoan("1311", "131^1311");
            var tk511 = TaiKhoan("511");
            // Only 511 gets FlagSoDu "3", which is why ListBiAccount returns it alone.
            tk511.FlagSoDu = "3";
            // Each save path is used once, so every one of them is covered. The Clear afterwards
            // forces the lookups below to load from the database instead of the session.
            dao.saveRow(tk111);
            dao.Save(tk1111, true);
            dao.savelistRow(new List<DM_TaiKhoan> { tk131 });
            dao.SaveAll(new List<DM_TaiKhoan> { tk1311, tk511 });
            Session.Clear();

            Assert.Equal(tk131.IDTaiKhoan, dao.GetDM_TaiKhoanTheoMa("131").IDTaiKhoan);
            Assert.Equal("1311", dao.GetDM_TaiKhoanTheoID(tk1311.IDTaiKhoan).Ma);
            // This lookup takes the caret path held in MaAo, "111^1111", not the plain code.
            Assert.Equal("1111", dao.GetTaiKhoanTheoMa("111^1111").Ma);
            Assert.Equal("111", dao.getTaiKhoanDuaVaoID(tk111.IDTaiKhoan).Single().Ma);
            // The three full listings are all expected in Ma order: 111, 1111, 131, 1311, 511.
            Assert.Equal(new[] { "111", "1111", "131", "1311", "511" }, dao.GetAll().Select(t => t.Ma));
            Assert.Equal(new[] { "111", "1111", "131", "1311", "511" }, dao.GetAllAccount().Select(t => t.Ma));
            Assert.Equal(new[] { "111", "1111", "131", "1311", "511" }, dao.ListAccount().Select(t => t.Ma));
            Assert.Equal(5, dao.GetAllTaiKhoan().Count);
            // ListChild on 131 includes 131 itself as well as its child 1311.
            Assert.Equal(new[] { "131", "1311" }, dao.ListChild(tk131).Select(t => t.Ma).OrderBy(m => m));
            Assert.Equal(new[] { "131", "511" }, dao.ListReload(new[] { "131", "511" }).Select(t => t.Ma).OrderBy(m => m));
            // The given ids of 111 and 1111 are left out, so the other three accounts are
            // returned.
            Assert.Equal(new[] { "131", "1311", "511" }, dao.GetList(new List<Guid> { tk111.IDTaiKhoan, tk1111.IDTaiKhoan }).Select(t => t.Ma));
            Assert.Equal(4, dao.GetListTaiKhoanNotID(tk111.IDTaiKhoan).Count);
            // The output is in 111, 511 order even though 511 is passed first.
            Assert.Equal(new[] { "111", "511" }, dao.GetTKdbdtaiKhoan(new List<DM_TaiKhoan> { dao.GetDM_TaiKhoanTheoMa("511"), dao.GetDM_TaiKhoanTheoMa("111") }).Select(t => t.Ma));
            // Accounts in the first list are left out. {111} leaves four accounts, and {111, 131}
            // leaves 1111, 1311 and 511. With both lists empty, all five accounts come back.
            Assert.Equal(4, dao.GetAll1(new List<DM_TaiKhoan> { tk111 }, new List<DM_TaiKhoan> { tk131 }).Count);
            Assert.Equal(new[] { "1111", "1311", "511" }, dao.GetAll1(new List<DM_TaiKhoan> { tk111, tk131 }, new List<DM_TaiKhoan> { tk131 }).Select(t => t.Ma).OrderBy(m => m));
            Assert.Equal(5, dao.GetAll1(new List<DM_TaiKhoan>(), new List<DM_TaiKhoan>()).Count);
            Assert.Equal("511", dao.ListBiAccount().Single().Ma);
        }

        [Fact]
        public void AccountRulesLinksAndDeletes()
        {
            var dao = new DM_TaiKhoanDao(Session, Stateless);
            var tk131 = TaiKhoan("131");
            var tk1311 = TaiKhoan("1311", "131^1311");
            var tk152 = TaiKhoan("152");
            var tk511 = TaiKhoan("511");
            // 5111 has no parent path in MaAo and copies 511's name. This lets the name-duplicate
            // check below find it.
            var tk5111 = TaiKhoan("5111", "5111");
            tk5111.Ten = tk511.Ten;
            dao.SaveAll(new List<DM_TaiKhoan> { tk131, tk1311, tk152, tk511, tk5111 });

            // A top-level account has no parent, so the result is null, while 1311 yields 131.
            Assert.Null(dao.ListChaAccount(tk131));
            Assert.Equal("131", dao.ListChaAccount(tk1311).Single().Ma);
            // Codes in the comma-separated string are left out by exact match only, so 1311 and
            // 5111 remain.
            Assert.Equal(new[] { "1311", "152", "5111" }, dao.ListAccount("131,511").Select(t => t.Ma));
            // The account's own id is excluded, so checking 131 against itself finds no duplicate.
            // Checking 511's name against 511 finds 5111.
            Assert.Empty(dao.getTaiKhoanByMa("131", tk131.IDTaiKhoan));
            Assert.Equal("5111", dao.getTaiKhoanByTen(tk511.Ten, tk511.IDTaiKhoan).Single().Ma);

            var type = new DMS_NhomType { ID = "KH", TypeID = 1 };
            var nhom = new DMS_NhomChiTiet { ID = Guid.NewGuid(), Ma = "KH", MaAo = "KH", DMS_NhomType = type };
            var xoa = new DMS_NhomChiTiet { ID = Guid.NewGuid(), Ma = "CU", MaAo = "CU", IsDelete = true, DMS_NhomType = type };
            var khach = ChiTiet(nhom, "KH01");
            var lct = new DM_LoaiChungTu { ID = Guid.NewGuid(), Ma = "BH" };
            var ct = ChungTu(lct, "BH01", DateTime.Today, "PS");
            var tkct = new DM_TaiKhoanChiTiet { ID = Guid.NewGuid(), DM_TaiKhoan = tk131, DMS_NhomChiTiet = nhom, DuNo = true };
            // 152 gets a posting with Flag "SD", zero amount and no voucher. 152 is also linked to
            // the IsDelete group CU. DMS_TuyChon points at KH through IDNhom.
            Save(type, nhom, xoa, khach, lct, ct, tkct,
                new DM_TaiKhoanChiTiet { ID = Guid.NewGuid(), DM_TaiKhoan = tk152, DMS_NhomChiTiet = xoa },
                new TB_DangKyTaiKhoan { ID = Guid.NewGuid(), DM_TaiKhoan = tk131, Flag = "IsCongNo" },
                new TB_DangKyTaiKhoan { ID = Guid.NewGuid(), DM_TaiKhoan = tk152, Flag = "IsVatTu" },
                new DM_LoaiChungTuTK { ID = Guid.NewGuid(), DM_LoaiChungTu = lct, DM_TaiKhoan = tk131, HeSo = 1 },
                new DM_LoaiChungTuTK { ID = Guid.NewGuid(), DM_LoaiChungTu = lct, DM_TaiKhoan = tk511, HeSo = -1 },
                new TB_NghiepVuDinhKhoan { ID = Guid.NewGuid(), DM_TaiKhoan = tk131 },
                DinhKhoan(ct, tk1311, 10, 1),
                DinhKhoan(ct, tk511, 10, -1),
                new TB_DinhKhoan { IDDinhKhoan = Guid.NewGuid(), DM_TaiKhoan = tk152, SoTien = 0, HeSo = 1, Flag = "SD" },
                new DMS_TuyChon { ID = "TC1", IDNhom = nhom.ID });

            Assert.Equal("131", dao.ListAccountByOption("IsCongNo").Single().Ma);
            Assert.Equal("152", dao.GetAccountByMa("IsVatTu").Single().Ma);
            // Among the BH voucher-type links, only 511 has HeSo -1.
            Assert.Equal("511", dao.GetAccountByLCT("BH", -1).Single().Ma);
            Assert.Equal("131", dao.ListKind(lct, 1).Single().Ma);
            // 152, whose link goes to the IsDelete group CU, is expected here. 131, linked to KH,
            // is expected from ListDetail.
            Assert.Equal("152", dao.ListAccountDetail().Single().Ma);
            Assert.Equal("131", dao.ListDetail().Single().Ma);
            // KH01 belongs to KH, which is linked to 131 registered as IsCongNo. No account is
            // registered IsTaiSan, so that call returns nothing.
            Assert.Equal("KH01", dao.ListChiTiet("IsCongNo,IsVatTu").Single().Ma);
            Assert.Empty(dao.ListChiTiet("IsTaiSan"));
            Assert.Equal(2, dao.GetTaiKhoanChiTiet().Count);
            Assert.Same(tkct, dao.listTKCT(tk131).Single());
            Assert.Equal(1, dao.listChungTuTK(tk131).Single().HeSo);
            Assert.Equal("131", dao.GetByIDTaiKhoan(nhom).Single().Ma);
            Assert.Same(nhom, dao.GetByIDNhomCT(nhom).Single());
            Assert.Same(tkct, dao.GetByIDTaiKhoanCT(nhom, tk131).Single());
            Assert.Same(tkct, dao.GetTKChiTietDVIdChiTiet(nhom.ID).Single());
            // The expected accounts are the ones posted by the two DinhKhoan entries. 152, whose
            // entry has Flag "SD", is absent.
            Assert.Equal(new[] { "1311", "511" }, dao.ListTSPS().Select(t => t.Ma).OrderBy(m => m));
            Assert.Equal(3, dao.ListAccountReord().Count);
            // 131 has links and gives 1, while 5111 has none and gives 0. 131 has exactly one
            // voucher-type link.
            Assert.Equal(1, dao.IExistGenerate(tk131));
            Assert.Equal(0, dao.IExistGenerate(tk5111));
            Assert.Equal(1, dao.CountLoaiChungTuTK(tk131));

            // Each delete removes one kind of link: 131's KH link, 152's CU link, 131's
            // registration, voucher-type link and business entry, and the options of KH. Deleting
            // postings of 152 and 511 is expected to leave two of the three entries. Account 131
            // itself goes last.
            dao.DeleteTK(tk131);
            dao.DeleteTC(xoa);
            dao.DeleteDangKyTK(tk131);
            dao.DeleteLoaiCTTK(tk131);
            dao.DeleteTB_NghiepVu(tk131);
            dao.DeleteDinhKhoan(tk152);
            dao.DeleteDinhKhoan(tk511);
            dao.DeleteByID(nhom.ID.ToString());
            dao.DeleteByIdTaiKhoan(tk131.IDTaiKhoan);
            // Clearing the session makes the checks below read what the deletes left in the
            // database.
            Session.Clear();
            Assert.Empty(Session.Query<DM_TaiKhoanChiTiet>());
            Assert.Equal("152", Session.Query<TB_DangKyTaiKhoan>().Single().DM_TaiKhoan.Ma);
            Assert.Equal("511", Session.Query<DM_LoaiChungTuTK>().Single().DM_TaiKhoan.Ma);
            Assert.Empty(Session.Query<TB_NghiepVuDinhKhoan>());
            Assert.Equal(2, Session.Query<TB_DinhKhoan>().Count());
            Assert.Empty(Session.Query<DMS_TuyChon>());
            Assert.Null(dao.GetDM_TaiKhoanTheoMa("131"));
        }
    }
}
