/*
 * AdkWalk reads a whole register by moving one record from first to last with AdkNavFirst and
 * AdkNavNext. A callback turns each position into a model. The generic helpers use the second
 * overload, which creates and disposes a fresh record of the register type and lets each new model
 * fill itself through CreateFrom. ArticleGroupsHelper walks a record the caller gives.
 */
using BELNOLIO.Adk.Models;
using BelnolioAdkLib.Extensions;
using System;
using System.Collections.Generic;

namespace BelnolioAdkLib.Helpers
{
    /// <summary>Walks through all records of a register through the ADK.</summary>
    internal static class AdkWalk
    {
        internal static List<T> All<R, T>(R record, Func<R, T> create) where R : AdkRecord
        {
            var list = new List<T>();
            // The loop runs while navigation reports a record, so an empty register gives an empty
            // list.
            for (bool more = record.AdkNavFirst(); more; more = record.AdkNavNext())
            {
                // create is called once per position with the same record object.
                list.Add(create(record));
            }
            return list;
        }

        internal static List<T> All<R, T>(Action<T, R> fill) where R : AdkRecord, new() where T : new()
        {
            // The list is built in full before the record is disposed, so the returned models no
            // longer need the record.
            using (var r = new R())
            {
                return All(r, x =>
                {
                    // A fresh T is made for each position and filled by the callback.
                    var t = new T();
                    fill(t, x);
                    return t;
                });
            }
        }
    }

    public static class SupplierHelper<T> where T : ISupplierCacheModel, new()
    {
        public static List<T> GetAll()
        {
            // Each model is created with new T and copies itself from the supplier through its own
            // CreateFrom.
            return AdkWalk.All<Supplier, T>((t, s) => t.CreateFrom(s));
        }
    }

    public static class ContactHelper<T> where T : IContactCacheModel, new()
    {
        public static List<T> GetAll()
        {
            return AdkWalk.All<Contact, T>((t, c) => t.CreateFrom(c));
        }
    }

    public static class CustomerArticleHelper<T> where T : ICustomerArticleCacheModel, new()
    {
        public static List<T> GetAll()
        {
            return AdkWalk.All<Customer_Article, T>((t, c) => t.CreateFrom(c));
        }
    }

    public static class VerificateSeriesHelper<T> where T : IVerSeriesCacheModel, new()
    {
        public static IEnumerable<T> GetAll()
        {
            return AdkWalk.All<VerificateSeries, T>((t, v) => t.CreateFrom(v));
        }
    }

    public static class BookingYearHelper<T> where T : IBookingYearCacheModel, new()
    {
        public static IEnumerable<T> GetAll()
        {
            return AdkWalk.All<BookingYear, T>((t, b) => t.CreateFrom(b));
        }
    }

    public static class ArticleGroupsHelper
    {
        public static IEnumerable<ArticleGroupLookupModel> GetAll(ArticleGroup group)
        {
            // The record the caller passes in is walked and is not disposed here.
            return AdkWalk.All(group, g => new ArticleGroupLookupModel { Code = g.Code, Text = g.Text });
        }
    }
}
