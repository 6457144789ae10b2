// Stand-in for Unity IAP's product model (UnityEngine.Purchasing: Product, ProductDefinition, ProductMetadata,
// ProductCollection).
using System;

namespace UnityEngine.Purchasing
{
    public class ProductDefinition
    {
        public string id { get; private set; }
        public ProductType type { get; private set; }

        internal ProductDefinition(string id, ProductType type)
        {
            this.id = id;
            this.type = type;
        }
    }

    public class ProductMetadata
    {
        public string localizedTitle { get; private set; }
        public string localizedDescription { get; private set; }
        public string localizedPriceString { get; private set; }

        internal ProductMetadata(string title, string description, string price)
        {
            localizedTitle = title;
            localizedDescription = description;
            localizedPriceString = price;
        }
    }

    public class Product
    {
        public ProductDefinition definition { get; private set; }
        public ProductMetadata metadata { get; private set; }
        /// <summary>
        /// Every product counts as available here, whereas Unity IAP reports false for products the
        /// store did not return.
        /// </summary>
        public bool availableToPurchase { get { return true; } }
        public bool hasReceipt { get { return receipt != null; } }
        /// <summary>The store's receipt once the product is bought; null before.</summary>
        public string receipt { get; internal set; }

        internal Product(ProductDefinition definition, ProductMetadata metadata)
        {
            this.definition = definition;
            this.metadata = metadata;
        }
    }

    public class ProductCollection
    {
        public Product[] all { get; private set; }

        internal ProductCollection(Product[] products)
        {
            all = products;
        }

        public Product WithID(string id)
        {
            return Array.Find(all, p => p.definition.id == id);
        }
    }
}
