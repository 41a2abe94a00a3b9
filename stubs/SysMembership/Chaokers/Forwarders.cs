// The older name of the same sign-in API: Chaokers.CN.SysMembership.API.Passport reaches the
// Evvilio.CN.SysMembership.API code.
namespace Chaokers.CN.SysMembership.API
{
    public abstract class Passport : Evvilio.CN.SysMembership.API.Passport { }
}
