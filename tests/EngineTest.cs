using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// The stand-in engine and services are global: each test starts from a clean engine.
public abstract class EngineTest
{
    protected EngineTest()
    {
        Engine.Reset();
        ARace.KEEP_PAUSING = false;
        foreach (var sdk in new[] { CarrierBilling.ChinaTelecom, CarrierBilling.ChinaUnicom, CarrierBilling.TStore, CarrierBilling.Olleh, CarrierBilling.PlatformStore })
        {
            sdk.PaysNext = false;
            sdk.Orders.Clear();
        }
        ChinaMobileBilling.PaysNext = false;
    }

    protected static void Press(Component button, bool down) { UICamera.Notify(button.gameObject, "OnPress", down); }

    // A tap as NGUI sends it.
    protected static void Click(Component button)
    {
        Press(button, true);
        Press(button, false);
        UICamera.Notify(button.gameObject, "OnClick", true);
    }
}
