/*
 * Saves four users and two unit rows, then checks the user DAO's listing, name checks, login and
 * system-flag filters, the online-time update and both deletes within one session.
 */
using System;
using System.Linq;
using Daldadex.Common.Entity;
using NHibernate.Linq;
using Xunit;

namespace Daldadex.DAL.Tests
{
    public class UserTest : DaoTest
    {
        [Fact]
        public void UsersLoginAndOnlineTime()
        {
            var dao = new TB_UserDao(Session, Stateless);
            var admin = new TB_User { IDUser = Guid.NewGuid(), UserName = "admin", UserFullName = "Quản trị", Password = "mk", IsSystem = true };
            var an = new TB_User { IDUser = Guid.NewGuid(), UserName = "an", UserFullName = "Nguyễn An" };
            dao.SaveRow(admin);
            dao.SaveRow(an);
            dao.SaveRow(new TB_User { IDUser = Guid.NewGuid(), UserName = "", UserFullName = "Trống" });
            dao.SaveRow(new TB_User { IDUser = Guid.NewGuid(), UserName = "binh", UserFullName = "" });

            // The user with an empty UserName and the one with an empty UserFullName are both
            // absent from GetAll.
            Assert.Equal(new[] { "admin", "an" }, dao.GetAll().Select(u => u.UserName));
            // Finds users with that name other than the given ID, so a user's own ID yields
            // nothing.
            Assert.Empty(dao.GetUserByMa("an", an.IDUser));
            Assert.Single(dao.GetUserByMa("an", admin.IDUser));
            // Both name and password must match.
            Assert.Single(dao.CheckLoginAdmin("admin", "mk"));
            Assert.Empty(dao.CheckLoginAdmin("admin", "sai"));
            Assert.Single(dao.CheckExist("admin"));
            Assert.Empty(dao.CheckExist("an"));
            // Finds the user only when IsSystem is not set: an is found, admin is not.
            Assert.Single(dao.IsystemUser("an"));
            Assert.Empty(dao.IsystemUser("admin"));
            Assert.Equal("admin", dao.IExistGenerate(admin).Single().UserName);
            Assert.Empty(dao.IExistGenerate(an));

            // Only the named user gets DATEONLINE; clearing the session makes Get reload both
            // users from the database.
            dao.UpdateOline("an");
            Session.Clear();
            Assert.NotNull(Session.Get<TB_User>(an.IDUser).DATEONLINE);
            Assert.Null(Session.Get<TB_User>(admin.IDUser).DATEONLINE);

            var donVi = new DM_DonViDao(Session, Stateless);
            donVi.SaveRow(new DM_DonVi { ID = Guid.NewGuid(), Ma = "CTY" });
            donVi.SaveRow(new DM_DonVi { ID = Guid.NewGuid(), Ma = "CN" });
            // Units come back sorted by Ma, CN before CTY, though CTY was saved first.
            Assert.Equal(new[] { "CN", "CTY" }, dao.GetNameDonVi().Select(d => d.Ma));
            Assert.Equal("CTY", dao.DataDonVi("CTY").Single().Ma);

            dao.DeleteByIdUser(an.IDUser);
            Assert.Equal("admin", Session.Query<TB_User>().Single().UserName);
            dao.DeleteAll();
            Assert.Empty(Session.Query<TB_User>());
        }
    }
}
