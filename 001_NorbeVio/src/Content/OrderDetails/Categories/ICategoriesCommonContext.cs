/*
 * Context for the categories control: its read-only flag and mode, loading the categories model,
 * and saving it through an IOrderManager.
 */
using NorbeVio.Bll.Interfaces;

namespace NorbeVio.Content.OrderDetails.Categories
{
    public interface ICategoriesCommonContext
    {
        bool IsReadOnly { get; }
        CategoryControlMode Mode { get; }
        CategoriesModel LoadModel();
        void SaveModel(CategoriesModel model, IOrderManager orderManager);
    }
}
