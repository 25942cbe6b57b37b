/*
 * Reads and writes DM_ChiTietVatTu rows through the single ISession kept in normalSession, which
 * is also handed to the base DAO. Most reads filter by the group reached through
 * DM_ChiTiet.DMS_NhomChiTiet. The save methods load each row by ID inside a transaction and then
 * merge or insert it, while deletion runs a direct HQL statement.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using NHibernate;
using NHibernate.Linq;
using Daldadex.Common.Entity;
using NHibernate.Criterion;
using NHibernate.Impl;

namespace Daldadex.DAL
{
    public class DM_ChiTietVatTuDao : AbstractNHibernateDao<DM_ChiTietVatTu, Guid>
    {
        private ISession normalSession;

        public DM_ChiTietVatTuDao(ISession sessionConfig, IStatelessSession statelessSession)
            : base(sessionConfig, statelessSession)
        {
            normalSession = sessionConfig;
        }

        public IList<DM_ChiTietVatTu> getDMChiTietVatTu(DMS_NhomChiTiet nhomChiTiet)
        {
            // Clear evicts every entity the shared session tracks, including unflushed changes, so
            // the query builds fresh objects from the database.
            normalSession.Clear();
            return normalSession.Query<DM_ChiTietVatTu>().Where(t => t.DM_ChiTiet.DMS_NhomChiTiet.ID == nhomChiTiet.ID).OrderBy(t => t.MaAo).ToList();
        }


        public IList<DM_ChiTietVatTu> getDMChiTietVatTuByID(DM_ChiTietVatTu ctvt)
        {
            return normalSession.Query<DM_ChiTietVatTu>().Where(c => c.ID == ctvt.ID).ToList();
        }
        public IList<DM_ChiTietVatTu> getDMChiTietVatTuByIDChiTiet(Guid ID)
        {
            normalSession.Clear();
            return normalSession.Query<DM_ChiTietVatTu>().Where(c => c.ID == ID).ToList();
        }

        public IList<DM_ChiTietVatTu> getDMCTVatTuByMa(string Ma, Guid MaNhom, Guid ID)
        {

            // Matches rows with this Ma in group MaNhom but skips the row whose ID is passed; an
            // empty list means no other row in that group shares the code.
            return normalSession.Query<DM_ChiTietVatTu>().Where(c => c.Ma == Ma && c.IDNhom == MaNhom && c.ID != ID).ToList();
        }
        public IList<DM_ChiTietVatTu> getDMCTVatTuByKacID(Guid ID, DMS_NhomChiTiet nhomChiTiet)
        {
            return normalSession.Query<DM_ChiTietVatTu>().Where(c=> c.ID != ID && c.DM_ChiTiet.DMS_NhomChiTiet.ID == nhomChiTiet.ID).ToList();
        }

        public IList<DM_ChiTietVatTu> GetDMCayThuMucVatTu(string MaAo, DMS_NhomChiTiet nhomChiTiet)
        {
            // Appending an empty string turns a null MaAo into empty text. A row matches itself or
            // any descendant whose MaAo starts with the trimmed code plus a caret: for "01", rows
            // "01" and "01^05" match but "012" does not.
            return normalSession.Query<DM_ChiTietVatTu>().OrderBy(c => c.MaAo).Where(c => c.DM_ChiTiet.DMS_NhomChiTiet.ID == nhomChiTiet.ID && (c.MaAo == MaAo + "" || c.MaAo.StartsWith((MaAo + "").Trim() + "^"))).ToList();
        }

        public IList<DM_ChiTietVatTu> GetDMChitietvattuDVMaAo(DM_ChiTietVatTu vt)
        {
            // Returns the given item together with rows whose Cha points at it, which are its
            // direct children only.
            return normalSession.Query<DM_ChiTietVatTu>().Where(c => c.Cha == vt.ID || c.ID == vt.ID).ToList();
        }

        public void DeleteDMChiTietVatTu(DM_ChiTietVatTu ctvt)
        {
            string hsql = "delete from DM_ChiTietVatTu ar where ar.ID=:idNhom";
            if (ctvt != null)
            {
                // The bulk HQL delete goes straight to the database and bypasses entities already
                // loaded in the session; a null argument deletes nothing.
                normalSession.CreateQuery(hsql).SetGuid("idNhom", ctvt.ID).ExecuteUpdate();
            }
        }
        public void SaveRowChiTietVatTu(DM_ChiTietVatTu item)
        {
            if (item != null)
            {
                using (ITransaction t = normalSession.BeginTransaction())
                {
                    // Get attaches the stored row if there is one; Merge then copies the detached
                    // item's state onto it, while a missing row is inserted by SaveOrUpdate.
                    DM_ChiTietVatTu vthd = normalSession.Get<DM_ChiTietVatTu>(item.ID);
                    if (vthd != null)
                    {
                        normalSession.Merge(item);
                    }
                    else
                    {
                        normalSession.SaveOrUpdate(item);
                    }
                    t.Commit();
                }
            }
        }

        public void SaveListChiTietVatTu(List<DM_ChiTietVatTu> lstvt)
        {
                // All items are written in one transaction, so the single commit applies the whole
                // list together.
                using (ITransaction t = normalSession.BeginTransaction())
                {
                    foreach (DM_ChiTietVatTu item in lstvt)
                    {
                        DM_ChiTietVatTu vthd = normalSession.Get<DM_ChiTietVatTu>(item.ID);
                        if (vthd != null)
                        {
                            normalSession.Merge(item);
                        }
                        else
                        {
                            normalSession.SaveOrUpdate(item);
                        }
                    }
                    t.Commit();
                }
            }
        }
    }
