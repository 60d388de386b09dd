/*
 * Application contract that services and directors receive; it declares no members.
 */
namespace Rendario.Applications.Perseus.Interfaces
{
    public interface IPerseusApplication
    {
    }
}
