/*
 * Explosion contract: a read-write isStatic flag and ExplodeCar, which takes a single float
 * argument.
 */
namespace  Nordatia{
public interface IExplosion 
{
	bool isStatic { get; set; }
	void ExplodeCar(float x);
}
}
