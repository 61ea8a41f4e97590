/*
 * Contract for a pool that takes back an ItemPool item when called.
 */
namespace Features.Spawner
{
    public interface IPool
    {
        void ReturnToPool(ItemPool item);
    }
}
