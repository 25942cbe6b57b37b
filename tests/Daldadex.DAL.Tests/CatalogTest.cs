/*
 * Covers the generic DM_ChiTietDao and the four sub-catalog DAOs, working on items whose MaAo
 * holds a parent path. Items are saved through several save methods, and the session is cleared
 * before lookups so results come from the database. One test shows UpdateMaAoDanhMuc turning
 * underscore paths into caret paths across DM_ChiTiet and all five sub-catalog tables. The last
 * test runs the same scenario, built by Catalog, through the debt, material, contract and interest
 * DAOs.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Daldadex.Common.Entity;
using NHibernate.Linq;
using Xunit;

namespace Daldadex.DAL.Tests
{
    public class CatalogTest : DaoTest
    {
        [Fact]
        public void CatalogItems()
        {
            var dao = new DM_ChiTietDao<DM_ChiTiet>(Session, Stateless);
            var khach = Nhom("KH", 4, 7);
            var kho = Nhom("KHO", 128);
            var a = ChiTiet(khach, "A");
            var a1 = ChiTiet(khach, "A1", "A^A1", a.ID);
            var a11 = ChiTiet(khach, "A11", "A^A1^A11", a1.ID);
            var ab = ChiTiet(khach, "AB");
            // k1 reuses code "A" in another group, so lookups by code must also filter by group.
            var k1 = ChiTiet(kho, "A", "K1");
            dao.SaveRow(a);
            dao.SavelistDMCT(new List<DM_ChiTiet> { a1, a11 });
            dao.SaveList(new List<DM_ChiTiet> { ab });
            dao.SaveAll(new List<DM_ChiTiet> { k1 });
            Session.Flush();
            Session.Clear();

            Assert.Equal(4, dao.HGetByIDNhom(khach.ID).Count);
            // The four items of khach are expected here, and kho's item is left out.
            Assert.Equal(4, dao.HGetTU(7).Count);
            Assert.Equal(4, dao.GetByIDNhom(khach.ID).Count);
            Assert.Equal("A1", dao.GetObjectByID(a1.ID).Ma);
            Assert.Equal("A1", dao.getDanhMucTheoID(a1.ID).Ma);
            Assert.Equal(5, dao.getDanhMucChiTiet().Count);
            // Sorted by Ma, the two items coded "A" from both groups come first.
            Assert.Equal(new[] { "A", "A", "A1", "A11", "AB" }, dao.ListDetail().Select(c => c.Ma));
            Assert.Equal(2, dao.GetList(new List<Guid> { a.ID, k1.ID }).Count);
            Assert.Equal(new[] { "A", "AB", "A^A1", "A^A1^A11" }, dao.getDanhMucByIDNhom(khach).Select(c => c.MaAo));
            Assert.Equal("A", dao.getDanhMucByID(a).Single().Ma);
            Assert.Equal("A", dao.getDanhMucDuaVaoID(a.ID).Single().Ma);
            // The id passed in is excluded. Checking "A" against a's own id finds nothing, while a
            // fresh id finds a, and k1 of kho is never returned.
            Assert.Empty(dao.getDanhMucByMa("A", khach.ID, a.ID));
            Assert.Equal(a.ID, dao.getDanhMucByMa("A", khach.ID, Guid.NewGuid()).Single().ID);
            Assert.Equal(4, dao.getNoDeDMChiTietByID(a.ID).Count);
            Assert.Single(dao.getNoDeDMChiTiet(kho.ID));
            // Given a11, the expected result is its parent A1.
            Assert.Equal("A1", dao.GetDMCTByID_MaCha(a11).Single().Ma);
            var nhomKhach = Session.Get<DMS_NhomChiTiet>(khach.ID);
            // Only A and the items under it are returned. AB is left out even though its code
            // begins with A.
            Assert.Equal(new[] { "A", "A^A1", "A^A1^A11" }, dao.LoadCayDMChiTiet(a, nhomKhach).Select(c => c.MaAo));
            Assert.Equal(3, dao.getDanhMucByMaCha(a.ID, khach).Count);
            // A and its direct child A1 are expected, but not the grandchild A11.
            Assert.Equal(new[] { "A", "A1" }, dao.GetDMChitietDVMaAo(a).Select(c => c.Ma).OrderBy(m => m));

            // Deleting AB and A11 leaves three of the five items.
            dao.DeleteDanhMuc(ab);
            dao.HDelete(a11.ID);
            Assert.Equal(3, Session.Query<DM_ChiTiet>().Count());
        }

        [Fact]
        public void SubCatalogTypeAndMaAoUpdate()
        {
            var congNoDao = new DM_ChiTietDao<DM_ChiTietCongNo>(Session, Stateless);
            var khach = Nhom("KH", 1);
            var danhMuc = new DM_ChiTietDao<DM_ChiTiet>(Session, Stateless);
            // MaAo is written with underscores here so that UpdateMaAoDanhMuc has something to
            // rewrite.
            var a = ChiTiet(khach, "A", "X_A");
            var b = ChiTiet(khach, "B", "X_A_B");
            danhMuc.SavelistDMCT(new List<DM_ChiTiet> { a, b });
            var cnA = new DM_ChiTietCongNo { ID = a.ID, Ma = "A", MaAo = "X_A", IDNhom = khach.ID };
            congNoDao.SaveList(new List<DM_ChiTietCongNo> { cnA });
            congNoDao.SaveAll(new List<DM_ChiTietCongNo> { new DM_ChiTietCongNo { ID = b.ID, Ma = "B", MaAo = "X_A_B", IDNhom = khach.ID } });
            Session.Flush();
            Assert.Equal(2, congNoDao.GetByIDNhom(khach.ID).Count);
            Assert.Same(cnA, congNoDao.GetObjectByID(a.ID));

            // Each of these rows reuses a's ID, and each has a one-segment underscore path.
            Save(new DM_ChiTietVatTu { ID = a.ID, MaAo = "V_1" }, new DM_ChiTietTaiSan { ID = a.ID, MaAo = "T_1" },
                new DM_ChiTietHopDong { ID = a.ID, MaAo = "H_1" }, new DM_ChiTietLai { ID = a.ID, MaAo = "L_1" });
            // Called on the debt DAO, this one call is expected to change every underscore to a
            // caret in all six tables checked below, for example "X_A_B" to "X^A^B".
            congNoDao.UpdateMaAoDanhMuc();
            Session.Clear();
            Assert.Equal(new[] { "X^A", "X^A^B" }, Session.Query<DM_ChiTiet>().Select(c => c.MaAo).OrderBy(m => m));
            Assert.Equal(new[] { "X^A", "X^A^B" }, Session.Query<DM_ChiTietCongNo>().Select(c => c.MaAo).OrderBy(m => m));
            Assert.Equal("V^1", Session.Query<DM_ChiTietVatTu>().Single().MaAo);
            Assert.Equal("T^1", Session.Query<DM_ChiTietTaiSan>().Single().MaAo);
            Assert.Equal("H^1", Session.Query<DM_ChiTietHopDong>().Single().MaAo);
            Assert.Equal("L^1", Session.Query<DM_ChiTietLai>().Single().MaAo);
        }

        /// <summary>Items A, its child A1 and a sibling AB of one group, and an item of another group, saved as catalog items.</summary>
        private (DMS_NhomChiTiet nhom, DM_ChiTiet[] items) Catalog()
        {
            var nhom = Nhom("KH", 4);
            var khac = Nhom("NCC", 4);
            var a = ChiTiet(nhom, "A");
            var items = new[] { a, ChiTiet(nhom, "A1", "A^A1", a.ID), ChiTiet(nhom, "AB"), ChiTiet(khac, "A") };
            new DM_ChiTietDao<DM_ChiTiet>(Session, Stateless).SavelistDMCT(items);
            // After the clear, the group is loaded again by Session.Get, so the DAO calls receive
            // a persistent instance.
            Session.Clear();
            return (Session.Get<DMS_NhomChiTiet>(nhom.ID), items);
        }

        [Fact]
        public void DebtMaterialContractAndInterestCatalogs()
        {
            var (nhom, ct) = Catalog();
            var congNo = new DM_ChiTietCongNoDao(Session, Stateless);
            // Each debt row copies a catalog item's ID, code, path, parent and group. The four
            // rows therefore mirror the catalog, including the item of the other group.
            var cn = ct.Select(c => new DM_ChiTietCongNo { ID = c.ID, Ma = c.Ma, MaAo = c.MaAo, Cha = c.Cha, IDNhom = c.IDNhom }).ToList();
            congNo.SaveRowChiTietCongNo(cn[0]);
            congNo.SaveRowListCN(cn.Skip(1).ToList());
            // Only the three items of nhom come back, ordered A, AB, A^A1.
            Assert.Equal(new[] { "A", "AB", "A^A1" }, congNo.getDMCongNo(nhom).Select(c => c.MaAo));
            Assert.Equal("A", congNo.getDMChiTietCongNoByID(cn[0]).Single().Ma);
            Assert.Equal("A1", congNo.getDMChiTietCongNoByIDChiTiet(cn[1].ID).Single().Ma);
            // Guid.Empty excludes nothing, so A of nhom is found, while the A of the other group
            // is not.
            Assert.Equal(ct[0].ID, congNo.getDMCTCongNoByMa("A", nhom.ID, Guid.Empty).Single().ID);
            Assert.Equal(2, congNo.getDMCTCongNoByKacID(cn[0].ID, nhom).Count);
            // The tree under A holds A and A^A1, and AB is not part of it.
            Assert.Equal(new[] { "A", "A^A1" }, congNo.GetDMCayThuMucCongNo("A", nhom).Select(c => c.MaAo));
            Assert.Equal(2, congNo.GetDMChitietcongnoDVMaAo(cn[0]).Count);
            // Deleting AB leaves three rows, counting the other group's item.
            congNo.DeleteDMChiTietCN(cn[2]);
            Assert.Equal(3, Session.Query<DM_ChiTietCongNo>().Count());

            // The material, contract and interest DAOs below repeat the same steps with their own
            // method names and expect the same results.
            var vatTu = new DM_ChiTietVatTuDao(Session, Stateless);
            var vt = ct.Select(c => new DM_ChiTietVatTu { ID = c.ID, Ma = c.Ma, MaAo = c.MaAo, Cha = c.Cha, IDNhom = c.IDNhom }).ToList();
            vatTu.SaveRowChiTietVatTu(vt[0]);
            vatTu.SaveListChiTietVatTu(vt.Skip(1).ToList());
            Assert.Equal(new[] { "A", "AB", "A^A1" }, vatTu.getDMChiTietVatTu(nhom).Select(c => c.MaAo));
            Assert.Equal("A", vatTu.getDMChiTietVatTuByID(vt[0]).Single().Ma);
            Assert.Equal("A1", vatTu.getDMChiTietVatTuByIDChiTiet(vt[1].ID).Single().Ma);
            Assert.Equal(ct[0].ID, vatTu.getDMCTVatTuByMa("A", nhom.ID, Guid.Empty).Single().ID);
            Assert.Equal(2, vatTu.getDMCTVatTuByKacID(vt[0].ID, nhom).Count);
            Assert.Equal(new[] { "A", "A^A1" }, vatTu.GetDMCayThuMucVatTu("A", nhom).Select(c => c.MaAo));
            Assert.Equal(2, vatTu.GetDMChitietvattuDVMaAo(vt[0]).Count);
            vatTu.DeleteDMChiTietVatTu(vt[2]);
            Assert.Equal(3, Session.Query<DM_ChiTietVatTu>().Count());

            var hopDong = new DM_ChiTietHopDongDao(Session, Stateless);
            var hd = ct.Select(c => new DM_ChiTietHopDong { ID = c.ID, Ma = c.Ma, MaAo = c.MaAo, Cha = c.Cha, IDNhom = c.IDNhom }).ToList();
            hopDong.SaveRowChiTietHopDong(hd[0]);
            hopDong.SaveListChiTietHopDong(hd.Skip(1).ToList());
            Assert.Equal(new[] { "A", "AB", "A^A1" }, hopDong.getDMChiTietHopDong(nhom).Select(c => c.MaAo));
            Assert.Equal("A", hopDong.getDMChiTietHopDongByID(hd[0]).Single().Ma);
            Assert.Equal("A1", hopDong.getDMChiTietHopDongByIDChiTiet(hd[1].ID).Single().Ma);
            Assert.Equal(ct[0].ID, hopDong.getDMCTHopDongByMa("A", nhom.ID, Guid.Empty).Single().ID);
            Assert.Equal(2, hopDong.getDMCTHopDongByKacID(hd[0].ID, nhom).Count);
            Assert.Equal(new[] { "A", "A^A1" }, hopDong.GetDMCayThuMucHopDong("A", nhom).Select(c => c.MaAo));
            Assert.Equal(2, hopDong.GetDMChitiethopdongDVMaAo(hd[0]).Count);
            hopDong.DeleteDMChiTietHopDong(hd[2]);
            Assert.Equal(3, Session.Query<DM_ChiTietHopDong>().Count());

            var lai = new DM_ChiTietLaiDao(Session, Stateless);
            var l = ct.Select(c => new DM_ChiTietLai { ID = c.ID, Ma = c.Ma, MaAo = c.MaAo, Cha = c.Cha, IDNhom = c.IDNhom }).ToList();
            lai.SaveRowChiTietLai(l[0]);
            lai.SaveListChiTietLai(l.Skip(1).ToList());
            Assert.Equal(new[] { "A", "AB", "A^A1" }, lai.getDMChiTietLai(nhom).Select(c => c.MaAo));
            Assert.Equal("A", lai.getDMChiTietLaiByID(l[0]).Single().Ma);
            Assert.Equal("A1", lai.getDMChiTietLaiByIDChiTiet(l[1].ID).Single().Ma);
            Assert.Equal(ct[0].ID, lai.getDMCTLaiByMa("A", nhom.ID, Guid.Empty).Single().ID);
            Assert.Equal(2, lai.getDMCTLaiByKacID(l[0].ID, nhom).Count);
            Assert.Equal(new[] { "A", "A^A1" }, lai.GetDMCayThuMucLai("A", nhom).Select(c => c.MaAo));
            Assert.Equal(2, lai.GetDMChitietLaiDVMaAo(l[0]).Count);
            lai.DeleteDMChiTietLai(l[2]);
            Assert.Equal(3, Session.Query<DM_ChiTietLai>().Count());
        }
    }
}
