using pelsaTro.Common;

namespace Oval5
{
    /// <summary>
    /// Names are lowercase to match serialized text; member order fixes the numeric values, so
    /// insert new names only at the end.
    /// </summary>
    public enum AccessTokenBoolStates
    {
        seassignprimarytokenprivilege,
        seauditprivilege,
        sebackupprivilege,
        sechangenotifyprivilege,
        secreateglobalprivilege,
        secreatepagefileprivilege,
        secreatepermanentprivilege,
        secreatetokenprivilege,
        sedebugprivilege,
        seenabledelegationprivilege,
        seimpersonateprivilege,
        seincreasebasepriorityprivilege,
        seincreasequotaprivilege,
        seloaddriverprivilege,
        selockmemoryprivilege,
        semachineaccountprivilege,
        semanagevolumeprivilege,
        seprofilesingleprocessprivilege,
        seremoteshutdownprivilege,
        serestoreprivilege,
        sesecurityprivilege,
        seshutdownprivilege,
        sesyncagentprivilege,
        sesystemenvironmentprivilege,
        sesystemprofileprivilege,
        sesystemtimeprivilege,
        setakeownershipprivilege,
        setcbprivilege,
        seundockprivilege,
        seunsolicitedinputprivilege,
        sebatchlogonright,
        seinteractivelogonright,
        senetworklogonright,
        seremoteinteractivelogonright,
        seservicelogonright,
        sedenybatchLogonright,
        sedenyinteractivelogonright,
        atstesedenyinteractivelogonright,
        sedenynetworklogonright,
        sedenyremoteInteractivelogonright,
        sedenyservicelogonright

    }
}
