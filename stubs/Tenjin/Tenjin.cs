// Stand-in for the Tenjin attribution SDK (global namespace), written for this project:
// one BaseTenjin per API key; Transaction prints what it would report.
using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

public static class Tenjin {
    static readonly Dictionary<string, BaseTenjin> instances = new Dictionary<string, BaseTenjin>();

    static Tenjin() {
        EngineHost.OnReset += () => instances.Clear();
    }

    public static BaseTenjin getInstance(string apiKey) {
        string key = apiKey ?? "";
        if (!instances.TryGetValue(key, out BaseTenjin instance)) instances[key] = instance = new BaseTenjin();
        return instance;
    }
}

public class BaseTenjin {

    public void Transaction(string productId, string currencyCode, int quantity, double unitPrice,
        string transactionId, string receipt, string signature) {
        Console.WriteLine(string.Create(CultureInfo.InvariantCulture,
            $"[tenjin] transaction {productId} x{quantity} at {unitPrice} {currencyCode} (transaction {transactionId ?? "none"}, receipt {(receipt == null ? "none" : receipt.Length + " chars")}, signature {(signature == null ? "none" : "given")})"));
    }
}
