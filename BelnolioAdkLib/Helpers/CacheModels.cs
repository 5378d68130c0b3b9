/*
 * Declares the contracts the generic helpers in SqlHelper.cs put on their type parameter. Each
 * helper creates a T with new() and calls CreateFrom on it, with either a row from a select on the
 * company's database or an ADK record, so a model fills itself in place. An interface with both
 * overloads lets one model be built from either source.
 */
using BELNOLIO.Adk.Models;
using System.Data;

namespace BelnolioAdkLib.Helpers
{
    // Models that the helpers fill, from an ADK record or a row of the company's database.

    public interface IArticleCacheModel
    {
        void CreateFrom(Article a);
        void CreateFrom(DataRow row);
    }

    public interface ICustomerCacheModel
    {
        /// <summary>
        /// Only the row overload is declared. CustomerHelper.Get finds a public
        /// CreateFrom(Customer) on T by reflection, so a model used there needs that method too.
        /// </summary>
        void CreateFrom(DataRow row);
    }

    public interface ISupplierCacheModel
    {
        void CreateFrom(Supplier s);
        void CreateFrom(DataRow row);
    }

    public interface IContactCacheModel
    {
        void CreateFrom(Contact c);
        void CreateFrom(DataRow row);
    }

    /// <summary>Models that the contact helper returns.</summary>
    public interface IContactHelper
    {
    }

    public interface ICustomerArticleCacheModel
    {
        void CreateFrom(Customer_Article c);
        void CreateFrom(DataRow row);
    }

    public interface IPriceListCacheModel
    {
        void CreateFrom(PriceList p);
        void CreateFrom(DataRow row);
    }

    public interface IPriceListItemCacheModel
    {
        /// <summary>
        /// Filled only from rows. PricelistItemHelper's select supplies the column names, with
        /// Quantity 0 for a base price.
        /// </summary>
        void CreateFrom(DataRow row);
    }

    public interface IPurchasePriceItemModel
    {
        void CreateFrom(PurchasePrice p);
        void CreateFrom(DataRow row);
    }

    public interface IDiscountAgreementModel
    {
        void CreateFrom(DiscountAgreement d);
        void CreateFrom(DataRow row);
    }

    public interface IDiscountAgreementModelRow
    {
        void CreateFrom(CustomerDiscountRow d);
        void CreateFrom(DataRow row);
    }

    public interface IAccountCacheModel
    {
        void CreateFrom(Account a);
        void CreateFrom(DataRow row);
    }

    public interface IVerSeriesCacheModel
    {
        void CreateFrom(VerificateSeries v);
        void CreateFrom(DataRow row);
    }

    public interface IBookingYearCacheModel
    {
        void CreateFrom(BookingYear b);
        void CreateFrom(DataRow row);
    }
}
