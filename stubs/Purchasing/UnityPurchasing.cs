// Stand-in for Unity IAP's entry point (UnityEngine.Purchasing.UnityPurchasing): connects to the store stand-in,
// whose catalogue (title, description, price per product id) is the data file Purchasing/catalog.txt beside
// the program.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine.Purchasing
{
    public static class UnityPurchasing
    {
        public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
        {
            Dictionary<string, ProductMetadata> catalogue = ReadCatalogue();
            List<Product> products = new List<Product>();
            foreach (ProductDefinition definition in builder.products) {
                ProductMetadata metadata;
                if (catalogue.TryGetValue(definition.id, out metadata)) {
                    products.Add(new Product(definition, metadata));
                } else {
                    Console.WriteLine("[store] unknown product: " + definition.id);
                }
            }
            if (products.Count == 0) {
                listener.OnInitializeFailed(InitializationFailureReason.NoProductsAvailable);
                return;
            }
            StoreStandIn store = new StoreStandIn(listener, new ProductCollection(products.ToArray()));
            // OnInitialized is called before Initialize returns, while Unity IAP initializes
            // asynchronously and calls the listener back later.
            listener.OnInitialized(store, store);
        }

        static Dictionary<string, ProductMetadata> ReadCatalogue()
        {
            Dictionary<string, ProductMetadata> catalogue = new Dictionary<string, ProductMetadata>();
            string path = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Purchasing", "catalog.txt");
            foreach (string line in File.ReadAllLines(path)) {
                string[] fields = line.Split('|');
                if (line.StartsWith("#") || fields.Length != 4) {
                    continue;
                }
                catalogue[fields[0].Trim()] = new ProductMetadata(fields[1].Trim(), fields[2].Trim(), fields[3].Trim());
            }
            return catalogue;
        }
    }
}
