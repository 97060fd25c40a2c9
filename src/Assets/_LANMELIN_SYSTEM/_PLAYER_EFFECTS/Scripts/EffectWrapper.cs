// A pooled effect instance (the items PoolEffect keeps).
public class EffectWrapper : PoolItem
{
}
