/*
 * Checks the option DAO and the grid sort-order DAO. Options are keyed by a string ID within a
 * group, and deleting by group reports the number of rows removed. Sort orders with an empty grid
 * name are not counted when saved. The rest come back per grid in STT order, and deleting one
 * leaves the other.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Daldadex.Common.Entity;
using NHibernate.Linq;
using Xunit;

namespace Daldadex.DAL.Tests
{
    public class OptionTest : DaoTest
    {
        [Fact]
        public void OptionsAndGridSortOrders()
        {
            var tuyChonDao = new DMS_TuyChonDao(Session, Stateless);
            Guid nhom = Guid.NewGuid(), khac = Guid.NewGuid();
            tuyChonDao.SaveAll(new List<DMS_TuyChon> { new DMS_TuyChon { ID = "A", IDNhom = nhom }, new DMS_TuyChon { ID = "B", IDNhom = nhom } });
            // Reuses ID "A" with group khac. Only B is then expected under nhom.
            tuyChonDao.SaveAll(new List<DMS_TuyChon> { new DMS_TuyChon { ID = "A", IDNhom = khac } });
            Assert.Equal("B", tuyChonDao.GetOptionById(nhom).Single().ID);
            // One row, B, is removed for group nhom.
            Assert.Equal(1, tuyChonDao.DeleteById(nhom.ToString()));

            var sapXepDao = new DMS_SapXepDao(Session, Stateless);
            var hai = new DMS_SapXep { ID = Guid.NewGuid(), NAME_GRID = "grdTaiKhoan", STT = 2 };
            var mot = new DMS_SapXep { ID = Guid.NewGuid(), NAME_GRID = "grdTaiKhoan", STT = 1 };
            // Four rows are passed; the one with an empty NAME_GRID is not counted in the result.
            var saved = sapXepDao.SaveAll(new List<DMS_SapXep> { hai, new DMS_SapXep { ID = Guid.NewGuid(), NAME_GRID = "" }, mot,
                new DMS_SapXep { ID = Guid.NewGuid(), NAME_GRID = "grdKhac", STT = 0 } });
            Session.Flush();
            Assert.Equal(3, saved.Count);
            // Sorted by STT: mot 1, then hai 2. grdKhac's row is excluded.
            Assert.Equal(new[] { mot, hai }, sapXepDao.GetByGrid("grdTaiKhoan"));
            Assert.Equal(1, sapXepDao.DeleteById(mot.ID));
            Session.Clear();
            Assert.Equal(new[] { hai.ID }, sapXepDao.GetByGrid("grdTaiKhoan").Select(s => s.ID));
        }
    }
}
