using System.Collections.Generic;
using UnityEngine;

// The products asset that Purchaser loads from "Modules/Purchasing/Products/ProductsConfig" (no file of the
// project held it).
namespace Purchasing.Products
{
    public class ProductsConfig : ScriptableObject
    {
        public List<Product> Products = new List<Product>();
    }
}
