/*
 * A juice effect subclass whose three sync overrides each call only the base implementation.
 */
using UnityEngine;





public class cValorJuice_UI : cValorJuice___BaseClass
{
    public void Awake()
    {
        base.Awake();
    }

    protected override void Sync_FromPlay()
    {
        base.Sync_FromPlay();
    }

    protected override void Sync_FromReset(bool immediately)
    {
        base.Sync_FromReset(immediately);
    }

    protected override void Sync_FromUpdate()
    {
        base.Sync_FromUpdate();
    }
}
