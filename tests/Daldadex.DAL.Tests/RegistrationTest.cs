/*
 * Registers flag rows against accounts and checks how the two DAOs read and delete them in one
 * NHibernate session. Property rows and accounts are saved first, and registrations go in through
 * two different save methods. The session is then cleared so the reads come from the database, and
 * the deletes are verified with a direct LINQ query.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Daldadex.Common.Entity;
using NHibernate.Linq;
using Xunit;

namespace Daldadex.DAL.Tests
{
    public class RegistrationTest : DaoTest
    {
        [Fact]
        public void AccountPropertiesAndRegistrations()
        {
            var tinhChatDao = new DMS_TinhChatTaiKhoanDao(Session, Stateless);
            var dao = new TB_DangKyTaiKhoanDao(Session, Stateless);
            // STT is the reverse of the save order, and the expected NHOM-then-IsVatTu listing
            // shows GetAllTCTaiKhoan sorts by STT.
            var vatTu = new DMS_TinhChatTaiKhoan { ID = Guid.NewGuid(), Ma = "IsVatTu", STT = 2 };
            var nhom = new DMS_TinhChatTaiKhoan { ID = Guid.NewGuid(), Ma = "NHOM", STT = 1 };
            tinhChatDao.Save(vatTu, true);
            tinhChatDao.Save(nhom, true);
            var tk152 = TaiKhoan("152");
            var tk1521 = TaiKhoan("1521", "152^1521");
            var tk156 = TaiKhoan("156");
            new DM_TaiKhoanDao(Session, Stateless).SaveAll(new List<DM_TaiKhoan> { tk152, tk1521, tk156 });
            var dk152 = new TB_DangKyTaiKhoan { ID = Guid.NewGuid(), DM_TaiKhoan = tk152, Flag = "IsVatTu" };
            dao.SaveDangKyTaiKhoan(new List<TB_DangKyTaiKhoan> { dk152, new TB_DangKyTaiKhoan { ID = Guid.NewGuid(), DM_TaiKhoan = tk1521, Flag = "NHOM" } });
            dao.SaveSelectDangKyTaiKhoan(new List<TB_DangKyTaiKhoan>
            {
                new TB_DangKyTaiKhoan { ID = Guid.NewGuid(), DM_TaiKhoan = tk1521, Flag = "NO_TSKH" },
                new TB_DangKyTaiKhoan { ID = Guid.NewGuid(), DM_TaiKhoan = tk1521, Flag = "IsHangHoa" },
                new TB_DangKyTaiKhoan { ID = Guid.NewGuid(), DM_TaiKhoan = tk156, Flag = "IsHangHoa" }
            });
            Session.Clear();

            Assert.Equal(new[] { "NHOM", "IsVatTu" }, tinhChatDao.GetAllTCTaiKhoan().Select(t => t.Ma));
            Assert.Equal(vatTu.ID, tinhChatDao.listTCTKByMa("IsVatTu").Single().ID);
            // Four flags come back for tk1521 although only three were registered on it; the
            // fourth is the IsVatTu row of tk152, while tk152 yields just its own row.
            Assert.Equal(new[] { "IsHangHoa", "IsVatTu", "NHOM", "NO_TSKH" }, dao.GetByIDTaiKhoan(tk1521).Select(d => d.Flag).OrderBy(f => f));
            Assert.Equal("IsVatTu", dao.GetByIDTaiKhoan(tk152).Single().Flag);
            // Of tk1521's rows only IsHangHoa is returned, and tk156's IsHangHoa row is not, so
            // both account and flag narrow the result.
            Assert.Equal("IsHangHoa", dao.GetDangKyTK(tk1521).Single().Flag);

            // Removes the NHOM registration through its property row, then dk152 by ID, leaving
            // IsHangHoa twice and NO_TSKH.
            tinhChatDao.DeleteDangKyByTinhChat(nhom);
            tinhChatDao.DeleteByIDDangKy(dk152.ID);
            Assert.Equal(new[] { "IsHangHoa", "IsHangHoa", "NO_TSKH" }, Session.Query<TB_DangKyTaiKhoan>().Select(d => d.Flag).OrderBy(f => f));
        }
    }
}
