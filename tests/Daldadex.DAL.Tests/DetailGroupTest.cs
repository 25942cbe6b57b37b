/*
 * Checks the detail-group and group-type DAOs against one embedded database. The test saves four
 * group types and four groups through several save paths, then links two accounts and two details
 * to the groups. It clears the session and checks each lookup against that data. Last, it deletes
 * two groups and checks which rows remain. The expected results trace back to the TypeID, STT,
 * Cha, IDNhom and IsDelete values set here.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Daldadex.Common.Entity;
using NHibernate.Linq;
using Xunit;

namespace Daldadex.DAL.Tests
{
    public class DetailGroupTest : DaoTest
    {
        [Fact]
        public void DetailGroupsAndGroupTypes()
        {
            var typeDao = new DMS_NhomTypeDao(Session, Stateless);
            var dao = new DMS_NhomChiTietDao(Session, Stateless);
            // With no groups saved the highest STT is expected to be 0.
            Assert.Equal(0, dao.LoadSTTMax());
            var top = new DMS_NhomType { ID = "TOP", TypeID = 0 };
            var doiTuong = new DMS_NhomType { ID = "DT", TypeID = 4 };
            var kho = new DMS_NhomType { ID = "KHO", TypeID = 128 };
            // AN carries TypeID -1, which the type list below leaves out and the raw HQL query
            // keeps.
            typeDao.SaveAll(new List<DMS_NhomType> { top, kho, new DMS_NhomType { ID = "AN", TypeID = -1 } });
            typeDao.Savetype(doiTuong);
            // Writes the pending type inserts to the database before the queries read them.
            Session.Flush();
            // No Clear has run yet, so the session hands back the very instance saved and
            // reference identity holds.
            Assert.Same(top, typeDao.GetTop());
            // Expected order follows TypeID: TOP 0, DT 4, KHO 128.
            Assert.Equal(new[] { "TOP", "DT", "KHO" }, typeDao.LoadTatCa_NhomType().Select(t => t.ID));
            // HQL "select new" builds an HNhomType from each row's two columns, in ascending
            // TypeID order.
            var hTypes = typeDao.GetQuery("select new HNhomType(t.ID, t.TypeID) from DMS_NhomType t order by t.TypeID");
            Assert.Equal(new[] { "AN:-1", "TOP:0", "DT:4", "KHO:128" }, hTypes.Select(h => h.ID + ":" + h.TypeID));

            var cha = new DMS_NhomChiTiet { ID = Guid.NewGuid(), Ma = "DT", MaAo = "DT", TrangThaiCha = true, STT = 1, DMS_NhomType = top };
            var khach = new DMS_NhomChiTiet { ID = Guid.NewGuid(), Ma = "KH", MaAo = cha.ID + "^KH", Cha = cha.ID, STT = 3, IDNhom = cha.ID, DMS_NhomType = doiTuong };
            var khoHang = new DMS_NhomChiTiet { ID = Guid.NewGuid(), Ma = "NC5", MaAo = cha.ID + "^NC5", Cha = cha.ID, STT = 2, DMS_NhomType = kho };
            var cu = new DMS_NhomChiTiet { ID = Guid.NewGuid(), Ma = "CU", MaAo = "CU", IsDelete = true, STT = 4, DMS_NhomType = doiTuong };
            dao.SaveRow(cha);
            dao.SaveRowList(new List<DMS_NhomChiTiet> { khach, khoHang });
            // Only one entity is expected back: the row with an empty Ma is dropped, so it also
            // stays out of every count below.
            Assert.Single(dao.SaveAll(new List<DMS_NhomChiTiet> { cu, new DMS_NhomChiTiet { ID = Guid.NewGuid(), Ma = "" } }));
            Session.Flush();

            var tk131 = TaiKhoan("131");
            var tk1311 = TaiKhoan("1311", "131^1311");
            new DM_TaiKhoanDao(Session, Stateless).SaveAll(new List<DM_TaiKhoan> { tk131, tk1311 });
            var an = ChiTiet(khach, "AN");
            var khoA = ChiTiet(khoHang, "KA");
            new DM_ChiTietDao<DM_ChiTiet>(Session, Stateless).SavelistDMCT(new List<DM_ChiTiet> { an, khoA });
            new DM_TaiKhoanChiTietDao(Session, Stateless).SaveAll(new List<DM_TaiKhoanChiTiet>
            {
                new DM_TaiKhoanChiTiet { ID = Guid.NewGuid(), DM_TaiKhoan = tk131, DMS_NhomChiTiet = khach },
                new DM_TaiKhoanChiTiet { ID = Guid.NewGuid(), DM_TaiKhoan = tk131, DMS_NhomChiTiet = khoHang }
            });
            // Clearing the first-level cache makes every lookup below read its rows from the
            // database.
            Session.Clear();

            Assert.Equal(new[] { "KH", "NC5" }, dao.LoadNhomDVCha(cha.ID).Select(n => n.Ma).OrderBy(m => m));
            Assert.Equal(new[] { "KH", "NC5" }, dao.LoadNhomTheoCha(cha.ID).Select(n => n.Ma).OrderBy(m => m));
            Assert.Equal("DT", dao.GetCha(cha.ID).Single().Ma);
            // Only cha has TrangThaiCha set.
            Assert.Equal("DT", dao.GetNhomChaTheotrangThai().Single().Ma);
            // The detail an was built with IDNhom = khach.ID, so its group is KH.
            Assert.Equal("KH", dao.LoadNhomDVDanhMucCon(an.ID).Ma);
            // tk1311 has no link row of its own. KH is expected only through the tk131 link, and
            // "131" begins tk1311's MaAo "131^1311".
            Assert.Equal("KH", dao.GetListDetail(tk1311).Single().Ma);
            // Both groups are linked to tk131, yet only NC5 is expected; its type KHO has TypeID
            // 128.
            Assert.Equal("NC5", dao.GetListKho(tk131).Single().Ma);
            Assert.Equal(2, dao.ListDetailByAccount(tk131).Count);
            Assert.Equal(2, dao.ListDetailByList(new List<DM_TaiKhoan> { Session.Get<DM_TaiKhoan>(tk131.IDTaiKhoan) }).Count);
            Assert.Equal(2, dao.GetNhomCTByIDTaiKhoan(tk131).Count);
            Assert.Equal("131", dao.GetListTaiKhoanByID(khach.ID.ToString()).Single().Ma);
            Assert.Equal("KH", dao.LoadDMS_NhomCT(khach.ID).Ma);
            Assert.Equal("KH", dao.GetNhomCTTheoID(khach.ID).Ma);
            Assert.Equal("KH", dao.GetNhomChiTietDVID(khach.ID).Ma);
            Assert.Equal("KH", dao.GetNhomChiTietById(khach.ID.ToString()).Ma);
            Assert.Equal("NC5", dao.LoadNhomTheoMaNC5().Ma);
            Assert.Equal("CU", dao.ListTax("CU").Single().Ma);
            // CU and KH both use type DT with TypeID 4, and CU is expected even though IsDelete is
            // set.
            Assert.Equal(new[] { "CU", "KH" }, dao.ListType(4).Select(n => n.Ma).OrderBy(m => m));
            // khach is the only group whose IDNhom is cha.ID.
            Assert.Equal("KH", dao.GetOptionById(cha.ID).Single().Ma);
            // Three is the number of saved groups other than cha: KH, NC5 and CU.
            Assert.Equal(3, dao.GetNhomCTKhacID(cha.ID).Count);
            // Only the two children of cha, in STT order: NC5 2, then KH 3.
            Assert.Equal(new[] { "NC5", "KH" }, dao.SelectAll().Select(n => n.Ma));
            // All four saved groups in STT order 1 to 4, the IsDelete row included.
            Assert.Equal(new[] { "DT", "NC5", "KH", "CU" }, dao.GetAll11().Select(n => n.Ma));
            Assert.Equal(4, dao.ListFetchAll().Count);
            // The highest of STT 1, 2, 3 and 4. The IsDelete row cu still counts.
            Assert.Equal(4, dao.LoadSTTMax());
            // khoA belongs to khoHang, so only AN is listed for khach.
            Assert.Equal("AN", dao.ListObjectByGroup(khach).Single().Ma);
            Assert.Equal("AN", dao.ListObject().Single().Ma);
            Assert.Equal("DT", typeDao.GetNhomTypeById(khach.ID.ToString()).ID);

            dao.DeleteById(cu.ID);
            dao.DeleteAll(new List<Guid> { cha.ID });
            Session.Flush();
            // Deleting cha does not remove KH or NC5, whose Cha still points at it.
            Assert.Equal(new[] { "KH", "NC5" }, Session.Query<DMS_NhomChiTiet>().Select(n => n.Ma).OrderBy(m => m));
        }
    }
}
