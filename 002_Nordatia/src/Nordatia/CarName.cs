/*
 * Identifiers for six traffic vehicle types, from bus to DrivingGirl.
 */
using Nordatia;
using UnityEngine;

namespace Nordatia
{
	public enum CarName
	{
		bus, blue_truck, nano,bmw, destruct, DrivingGirl
	}
}
