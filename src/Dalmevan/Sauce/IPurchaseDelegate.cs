/*
 * Receives DalmevanSauce's purchase answers: success on registration, completion for bought or
 * restored products, and failure with its reason.
 */
using UnityEngine.Purchasing;

/// <summary>Receives the store's answers; registered through DalmevanSauce.RegisterPurchaseDelegate.</summary>
public interface IPurchaseDelegate
{
    void OnInitializeSuccess();
    void OnInitializeFailure(InitializationFailureReason reason);
    void OnPurchaseComplete(string productId);
    void OnPurchaseFailure(string productId, PurchaseFailureReason reason);
}
