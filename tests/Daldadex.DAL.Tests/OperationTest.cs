/*
 * Checks that a business operation saved again under an existing key takes the new name. The
 * operations are found by key and by name. It also checks that deleting one carry-forward setting
 * leaves the other.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Daldadex.Common.Entity;
using Xunit;

namespace Daldadex.DAL.Tests
{
    public class OperationTest : DaoTest
    {
        [Fact]
        public void BusinessOperationsAndCarryForwardSettings()
        {
            var lct = new DM_LoaiChungTu { ID = Guid.NewGuid(), Ma = "PT" };
            new DM_LoaiChungTuDao(Session, Stateless).SaveRow(lct);
            var dao = new TB_NghiepVuDao(Session, Stateless);
            var thu = new TB_NghiepVu { IDNghiepVu = Guid.NewGuid(), Ten = "Thu tiền", DM_LoaiChungTu = lct };
            dao.SaveAll(new List<TB_NghiepVu> { thu, new TB_NghiepVu { IDNghiepVu = Guid.NewGuid(), Ten = "Chi tiền", DM_LoaiChungTu = lct } });
            // Same key as thu with a new name. The later check expects the stored row to read "Thu
            // nợ".
            dao.SaveAll(new List<TB_NghiepVu> { new TB_NghiepVu { IDNghiepVu = thu.IDNghiepVu, Ten = "Thu nợ", DM_LoaiChungTu = lct } });
            Assert.Equal("Thu nợ", dao.GetCTbyID(thu.IDNghiepVu).Ten);
            Assert.Equal(thu.IDNghiepVu, dao.getctbyIDandTen("Thu nợ").Single().IDNghiepVu);

            var ketChuyen = new TB_CauHinhKetChuyenDao(Session, Stateless);
            var kc = new TB_CauHinhKetChuyen { IDKetChuyen = Guid.NewGuid() };
            ketChuyen.SaveRow(kc);
            ketChuyen.SaveRow(new TB_CauHinhKetChuyen { IDKetChuyen = Guid.NewGuid() });
            Assert.Equal(2, ketChuyen.GetAllKetChuyen().Count);
            ketChuyen.DeleteKetChuyen(kc.IDKetChuyen);
            // Clearing makes the next read come from the database, where only the second setting
            // remains.
            Session.Clear();
            Assert.NotEqual(kc.IDKetChuyen, ketChuyen.GetAllKetChuyen().Single().IDKetChuyen);
        }
    }
}
