/*
 * The studio's tool namespace, which several scripts import. Nothing of it is used.
 */
namespace ZalladexTools
{
}
