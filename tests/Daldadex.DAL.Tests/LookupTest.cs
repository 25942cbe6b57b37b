/*
 * Checks the lookup DAOs for counterparties, organisation units and their sub-units and options,
 * units of measure, pricing methods and forms. Each test saves a few rows through the DAO or
 * straight through the session. It then checks the filtered and sorted results, and after any
 * delete it clears the session so the next read comes from the database.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Daldadex.Common.Entity;
using NHibernate.Linq;
using Xunit;

namespace Daldadex.DAL.Tests
{
    public class LookupTest : DaoTest
    {
        [Fact]
        public void CounterpartiesFromVouchers()
        {
            var dao = new DM_DoiTuongDao(Session, Stateless);
            var lct = new DM_LoaiChungTu { ID = Guid.NewGuid(), Ma = "PT" };
            new DM_LoaiChungTuDao(Session, Stateless).SaveRow(lct);
            new TB_ChungTuDao(Session, Stateless).SaveAll(new List<TB_ChungTu>
            {
                new TB_ChungTu { IDChungTu = Guid.NewGuid(), DM_LoaiChungTu = lct, SoChungTu = "1", HoTen = "An", DiaChi = "Huế", NgayGhiSo = DateTime.Today, NgayChungTu = DateTime.Today },
                new TB_ChungTu { IDChungTu = Guid.NewGuid(), DM_LoaiChungTu = lct, SoChungTu = "2", HoTen = "An", DiaChi = "Huế", NgayGhiSo = DateTime.Today, NgayChungTu = DateTime.Today },
                new TB_ChungTu { IDChungTu = Guid.NewGuid(), DM_LoaiChungTu = lct, SoChungTu = "3", HoTen = "Bình", DiaChi = "Vinh", NgayGhiSo = DateTime.Today, NgayChungTu = DateTime.Today }
            });
            // The counterparty list comes from the vouchers' names and addresses. The two vouchers
            // for "An, Huế" give one entry.
            Assert.Equal(new[] { "An, Huế", "Bình, Vinh" }, dao.List().Select(d => d.HoTen + ", " + d.DiaChi).OrderBy(d => d));

            var an = new DM_DoiTuong { IdDoiTuong = Guid.NewGuid(), HoTen = "An" };
            Save(an, new DM_DoiTuong { IdDoiTuong = Guid.NewGuid(), HoTen = "Bình" });
            dao.Del(an);
            Session.Clear();
            Assert.Equal("Bình", Session.Query<DM_DoiTuong>().Single().HoTen);
        }

        [Fact]
        public void OrganisationUnits()
        {
            var donViDao = new DM_DonViDao(Session, Stateless);
            donViDao.SaveRow(new DM_DonVi { ID = Guid.NewGuid(), Ma = "CTY" });
            donViDao.SaveRow(new DM_DonVi { ID = Guid.NewGuid(), Ma = "CN" });
            Assert.Equal("CN", donViDao.GetDonViDuaVaoMa("CN").Single().Ma);
            Assert.Equal(2, donViDao.GetDonViAll().Count);
            Assert.Equal(2, donViDao.GetDonViByMa().Count);
            Assert.Equal(2, donViDao.GetAll().Count);
            Assert.NotNull(donViDao.getdonvi());

            var chiTietDao = new DM_DonViChiTietDao(Session, Stateless);
            chiTietDao.SaveRowDonViChiTiet(new DM_DonViChiTiet { ID = Guid.NewGuid(), Ma = "CN1" });
            chiTietDao.SaveRowDonViChiTiet(new DM_DonViChiTiet { ID = Guid.NewGuid(), Ma = "CN2" });
            // The lookup is called with the code "CN1".
            Assert.Equal("CN1", chiTietDao.GetDonViChiTietDuaVaoID("CN1").Single().Ma);
            Assert.Equal("CN2", chiTietDao.GetDonViChiTietDuaVaoMa("CN2").Ma);
            Assert.Equal(2, chiTietDao.GetDonViChiTietAll().Count);

            var tuyChonDao = new DM_DonViTuyChonDao(Session, Stateless);
            tuyChonDao.SaveRowDonViTuyChon(new DM_DonViTuyChon { ID = Guid.NewGuid(), Ma = "CN1", Key = "MST" });
            tuyChonDao.SaveRowDonViTuyChon(new DM_DonViTuyChon { ID = Guid.NewGuid(), Ma = "CN1", Key = "DC" });
            tuyChonDao.SaveRowDonViTuyChon(new DM_DonViTuyChon { ID = Guid.NewGuid(), Ma = "CN2", Key = "MST" });
            // CN1 has two options, MST and DC.
            Assert.Equal(2, tuyChonDao.GetDonViTuyChonDuaVaoID("CN1").Count);
            Assert.Equal("DC", tuyChonDao.GetDonViTuyChonDuaVaoKey("CN1", "DC").Single().Key);
            Assert.Equal(3, tuyChonDao.GetDonViTuyChonAll().Count);
            // MST is set for both CN1 and CN2.
            Assert.Equal(2, tuyChonDao.GetDonViTuyChonDVKey("MST").Count);
            Assert.Equal("MST", tuyChonDao.GetDonViTuyChonDVMaDV("CN2").Single().Key);
        }

        [Fact]
        public void UnitsOfMeasure()
        {
            var dao = new DM_DVTDao(Session, Stateless);
            var kg = new DM_DVT { ID = Guid.NewGuid(), MA = "KG", TEN = "Kilôgam" };
            dao.SaveRow(kg);
            dao.SaveRow(new DM_DVT { ID = Guid.NewGuid(), MA = "", TEN = "Trống" });
            dao.SaveRow(new DM_DVT { ID = Guid.NewGuid(), MA = "M", TEN = "" });
            // Saving an empty list is expected to do nothing and not throw.
            dao.SaveListDVT(new List<DM_DVT>());
            dao.SaveListDVT(new List<DM_DVT> { new DM_DVT { ID = Guid.NewGuid(), MA = "CAI", TEN = "Cái" }, new DM_DVT { ID = Guid.NewGuid(), MA = "kg", TEN = "kg" } });
            // The row with an empty MA and the row with an empty TEN are not expected. KG and kg
            // come back as separate units.
            Assert.Equal(new[] { "CAI", "KG", "kg" }, dao.GetAllUnit().Select(d => d.MA));
            // "Kg" matches KG and kg regardless of case. KG is the unit whose key is passed, so
            // only kg is expected.
            Assert.Equal("kg", dao.CountDVTByMa("Kg", kg.ID).Single().MA);
            Assert.Equal("KG", dao.GetDataByTen("Kilôgam").Single().MA);
            dao.DeleteDVTById(kg.ID);
            Session.Clear();
            Assert.Equal(new[] { "CAI", "kg" }, dao.GetAllUnit().Select(d => d.MA));
        }

        [Fact]
        public void PricingMethodsAndForms()
        {
            // ids[0], ids[1] and ids[2] end their first group in 3, 1 and 2.
            var ids = new[] { "3", "1", "2" }.Select(g => Guid.Parse("0000000" + g + "-0000-0000-0000-000000000000")).ToArray();
            using (var tx = Session.BeginTransaction())
            {
                foreach (var id in ids)
                    Session.Save(new DMS_TinhGia { ID = id, An = id != ids[2] });
                Session.Save(new DMS_Forms { ID = Guid.NewGuid(), MA = "frmTaiKhoan" });
                Session.Save(new DMS_Forms { ID = Guid.NewGuid(), MA = "frmChungTu" });
                tx.Commit();
            }
            // The two rows with An true, in ascending key order: the one ending in 1, then the one
            // ending in 3.
            Assert.Equal(new[] { ids[1], ids[0] }, new DMS_TinhGiaDao(Session, Stateless).GetTinhGia().Select(g => g.ID));
            // Forms come back sorted by MA.
            Assert.Equal(new[] { "frmChungTu", "frmTaiKhoan" }, new DMS_FormsDao(Session, Stateless).GetAllForms().Select(f => f.MA));
        }
    }
}
