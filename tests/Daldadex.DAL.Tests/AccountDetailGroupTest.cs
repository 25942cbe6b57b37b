/*
 * Checks DM_TaiKhoanChiTietDao, which links accounts 131, 1311 and 1312 to detail groups KH, NCC
 * and CU. CU has IsDelete set. The links are written by both SaveListTK and SaveAll, then queried
 * from the account side and the group side, bulk-deleted, and a link to an unsaved account is
 * rejected.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Daldadex.Common.Entity;
using NHibernate.Exceptions;
using NHibernate.Linq;
using Xunit;

namespace Daldadex.DAL.Tests
{
    public class AccountDetailGroupTest : DaoTest
    {
        [Fact]
        public void LinksBetweenAccountsAndDetailGroups()
        {
            var dao = new DM_TaiKhoanChiTietDao(Session, Stateless);
            var tk131 = TaiKhoan("131");
            var tk1311 = TaiKhoan("1311", "131^1311");
            var tk1312 = TaiKhoan("1312", "131^1312");
            new DM_TaiKhoanDao(Session, Stateless).SaveAll(new List<DM_TaiKhoan> { tk131, tk1311, tk1312 });
            var type = new DMS_NhomType { ID = "DT", TypeID = 1 };
            new DMS_NhomTypeDao(Session, Stateless).Savetype(type);
            var khach = new DMS_NhomChiTiet { ID = Guid.NewGuid(), Ma = "KH", DMS_NhomType = type };
            var nhaCungCap = new DMS_NhomChiTiet { ID = Guid.NewGuid(), Ma = "NCC", DMS_NhomType = type };
            // CU is the only group marked IsDelete, and the expectations on ListLikeAccount depend
            // on that.
            var cu = new DMS_NhomChiTiet { ID = Guid.NewGuid(), Ma = "CU", IsDelete = true, DMS_NhomType = type };
            new DMS_NhomChiTietDao(Session, Stateless).SaveRowList(new List<DMS_NhomChiTiet> { khach, nhaCungCap, cu });

            var l131 = new DM_TaiKhoanChiTiet { ID = Guid.NewGuid(), DM_TaiKhoan = tk131, DMS_NhomChiTiet = khach, SoDu = true };
            var l1311 = new DM_TaiKhoanChiTiet { ID = Guid.NewGuid(), DM_TaiKhoan = tk1311, DMS_NhomChiTiet = nhaCungCap };
            dao.SaveListTK(new List<DM_TaiKhoanChiTiet> { l131, l1311 });
            dao.SaveAll(new List<DM_TaiKhoanChiTiet>
            {
                new DM_TaiKhoanChiTiet { ID = Guid.NewGuid(), DM_TaiKhoan = tk1311, DMS_NhomChiTiet = cu, DuCo = true },
                new DM_TaiKhoanChiTiet { ID = Guid.NewGuid(), DM_TaiKhoan = tk1312, DMS_NhomChiTiet = khach, DuNo = true }
            });

            Assert.Equal(new[] { "KH" }, dao.GetByAccount(tk131).Select(n => n.Ma));
            // The expected set leaves out CU, even though 1311 is linked to it. It also includes
            // KH, which is linked only to 131 and 1312, not to 1311.
            Assert.Equal(new[] { "KH", "NCC" }, dao.ListLikeAccount(tk1311).Select(n => n.Ma).OrderBy(m => m));
            // KH is linked from 131 (l131) and from 1312, so exactly those two accounts are
            // expected.
            Assert.Equal(new[] { "131", "1312" }, dao.GetByGroup(khach).Select(t => t.Ma).OrderBy(m => m));
            // 1311 has two links, NCC and CU. KH also has two, from 131 and 1312, so both
            // overloads return 2.
            Assert.Equal(2, dao.ListDetailAccount(tk1311).Count);
            Assert.Equal(2, dao.ListDetailAccount(khach).Count);
            // A null group gives null rather than an empty list.
            Assert.Null(dao.ListDetailAccount((DMS_NhomChiTiet)null));
            Assert.Equal("131", dao.ListGroupAccount(tk1312).Single().Ma);
            // The account 1312 maps only to 131. Asking with 131 returns 131 together with both
            // accounts under it.
            Assert.Equal(new[] { "131", "1311", "1312" }, dao.ListGroupAccount(tk131).Select(t => t.Ma).OrderBy(m => m));

            // DelAll is expected to leave three of the four links, and l1311 must be among the
            // ones removed.
            dao.DelAll();
            Assert.Equal(3, Session.Query<DM_TaiKhoanChiTiet>().Count());
            Assert.DoesNotContain(l1311.ID, Session.Query<DM_TaiKhoanChiTiet>().Select(l => l.ID));
            // TaiKhoan("1313") was never saved. Writing a link to it is expected to fail in the
            // database with GenericADOException.
            Assert.Throws<GenericADOException>(() => dao.SaveAll(new List<DM_TaiKhoanChiTiet> { new DM_TaiKhoanChiTiet { ID = Guid.NewGuid(), DM_TaiKhoan = TaiKhoan("1313"), DMS_NhomChiTiet = khach } }));
        }
    }
}
