/*
 * Loads and saves an order's three category values for a category editor. LoadModel turns the held
 * order into a CategoriesModel. SaveModel writes edits back to that same order object and, when
 * persistence was enabled at construction, also to the stored order.
 */
using NorbeVio.Bll.Interfaces;
using NorbeVio.Bll.Models;
using System;

namespace NorbeVio.Content.OrderDetails.Categories
{
    public class CategoriesCommonContext : ICategoriesCommonContext
    {
        private readonly OrderModel _order;

        private readonly bool _allowSaveToDatabase;

        private readonly ISettingsManager _settingsManager;

        public bool IsReadOnly { get; }
        public CategoryControlMode Mode { get; }


        public CategoriesCommonContext(OrderModel order, bool isReadOnly, bool allowSaveToDatabase, CategoryControlMode mode, ISettingsManager settingsManager)
        {
            _order = order;
            IsReadOnly = isReadOnly;
            _allowSaveToDatabase = allowSaveToDatabase;
            Mode = mode;
            _settingsManager = settingsManager;
        }

        public CategoriesModel LoadModel()
        {
            // The last argument is true only when the order's official in charge has the same Id
            // as the machine owner returned by the settings manager.
            return new CategoriesModel(_order.OrderCategory, _order.Extra1Category, _order.Extra2Category, _order.IsMainParticipant, _order.OfficialInChargeId == _settingsManager.GetMachineOwner().Id);
        }

        public void SaveModel(CategoriesModel model, IOrderManager orderManager)
        {
            _order.OrderCategory = model.DefaultCategory;
            _order.Extra1Category = model.Extra1Category;
            _order.Extra2Category = model.Extra2Category;

            // When saving is disabled, only the in-memory order changes, and orderManager may be
            // null.
            if (_allowSaveToDatabase)
            {
                if (orderManager == null)
                    throw new ArgumentNullException(nameof(orderManager));

                // A fresh copy is fetched so that only the three category fields are overwritten
                // in storage.
                OrderModel orderModel = orderManager.GetOrderModel(_order.Id);
                orderModel.OrderCategory = model.DefaultCategory;
                orderModel.Extra1Category = model.Extra1Category;
                orderModel.Extra2Category = model.Extra2Category;

                orderManager.SaveOrderModel(orderModel);
                orderManager.MarkOrderAsChanged(orderModel.Id);
            }
        }
    }
}
