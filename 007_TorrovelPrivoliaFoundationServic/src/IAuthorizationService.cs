/*
 * Authorization contract; the interface declares no members.
 */
namespace Torrovel.Privolia.Foundation.Service
{
    public interface IAuthorizationService
    {
    }
}
