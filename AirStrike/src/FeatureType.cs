/*
 * Declares a serializable enum with three values: Mountains, Hills and Plateaus.
 */
using UnityEngine;
using System;

[Serializable]
public enum FeatureType{
	Mountains,
	Hills,
	Plateaus
}
