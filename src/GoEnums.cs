/*
 * Option enums for the tween calls: duplicate-property handling, log level, look-at target, loop
 * mode, shake channels, smoothing, spline shape, tween state and update timing. GoShakeType is a
 * flag set whose power-of-two values combine, so Position | Eulers is 5.
 */
using System;

// ================================================================================
// ENUMS ----------------------------------------------------------------------------

public enum GoDuplicatePropertyRuleType {
	None,
	RemoveRunningProperty,
	DontAddCurrentProperty
}

public enum GoLogLevel {
	None,
	Info,
	Warn,
	Error
}

public enum GoLookAtType {
	None,
	NextPathNode,
	TargetTransform
}

public enum GoLoopType {
	RestartFromBeginning,
	PingPong
}

[Flags]
public enum GoShakeType {
	Position	= 1,
	Scale		= 2,
	Eulers		= 4
}

public enum GoSmoothingType {
	Lerp,
	Slerp
}

public enum GoSplineType {
	StraightLine,
	QuadraticBezier,
	CubicBezier,
	CatmullRom,
}

public enum GoTweenState {
	Running,
	Paused,
	Complete,
	Destroyed
}

public enum GoUpdateType {
	Update,
	LateUpdate,
	FixedUpdate,
	TimeScaleIndependentUpdate
}
