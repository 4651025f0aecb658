/*
 * Classifies horizontal directions around an object into sixteen or eight sectors, and converts a
 * direction back to an angle or a vector. Angles are signed degrees about the world up axis,
 * positive to the right of forward, in the range -180 to 180, matching the named constants. The
 * GetDirection, GetEightDirection and PadToDirection methods turn positions, vectors or 2D stick
 * input into such an angle and pass it to AngleToDirection or AngleToEightDirection.
 * DirectionToAngle and DirectionToVector3 map a single direction back to its centre angle or to a
 * rotated forward vector.
 */
using System;
using UnityEngine;

public static class QuabetroDirection
{
    /// <summary>
    /// Each direction is one bit, ordered clockwise from Front in 22.5 degree steps, with Center as
    /// the zero value; Flags allows masks such as the one IsFront tests, but DirectionToAngle
    /// accepts only single values.
    /// </summary>
    [Flags]
    public enum Directions
    {
        Center = 0,          // 中央
        Front = 1 << 0,      // 正面
        FrontFrontRight = 1 << 1,    // 正面の右寄り
        FrontRight = 1 << 2,    // 正面と右の間
        RightFrontRight = 1 << 3,   // 右寄り正面
        Right = 1 << 4,   // 右
        RightBackRight =1 << 5,    // 右寄り背面
        BackRight = 1 << 6,    // 背面と右の間
        BackBackRight = 1 << 7,    // 背面の右より
        Back = 1 << 8,    // 背面
        BackBackLeft = 1 << 9,    // 背面の左寄り
        BackLeft = 1 << 10,   // 背面と左の間
        LeftBackLeft = 1 << 11,   // 左寄り背面
        Left = 1 << 12,   // 左
        LeftFrontLeft = 1 << 13,   // 左寄り正面
        FrontLeft = 1 << 14,   // 正面と左の間
        FrontFrontLeft = 1 << 15,   // 正面の左寄り
    }
    public static bool IsFront(Directions direction)
    {
        // True when any of the five listed bits is set, so a combined mask counts if it holds one
        // of them; Center and every sector from RightFrontRight through LeftFrontLeft give false.
        return (direction & (Directions.Front | Directions.FrontFrontRight | Directions.FrontRight | Directions.FrontLeft | Directions.FrontFrontLeft)) != 0;
    }

    /// <summary>
    /// These are the centre angles of the sectors in degrees, used by DirectionToAngle and as
    /// sector edges in AngleToEightDirection; Back is stored as -180, not 180.
    /// </summary>
    public const float F = 0f;
    public const float FFR = 22.5f;
    public const float FR = 45f;
    public const float RFR = 67.5f;
    public const float R = 90f;
    public const float RBR = 112.5f;
    public const float BR = 135f;
    public const float BBR = 157.5f;
    public const float B = -180f;
    public const float BBL = -157.5f;
    public const float BL = -135f;
    public const float LBL = -112.5f;
    public const float L = -90f;
    public const float LFL = -67.5f;
    public const float FL = -45f;
    public const float FFL = -22.5f;
    public  const float UnitDegree = 22.5f / 2;                              // 単位角度、各方向の幅の半分

    /// <summary>
    /// 16方向を求める
    /// </summary>
    public static Directions AngleToDirection(float degree)
    {
        // Bounds are multiples of UnitDegree (11.25): the n-th sector to the right spans (2n-1) to
        // (2n+1) units, with the lower edge inclusive. For example, 30 fails this test, then
        // satisfies 11.25 <= 30 < 33.75 and gives FrontFrontRight.
        if(-UnitDegree <= degree && degree < UnitDegree)
        {
            return Directions.Front;
        }
        else if(UnitDegree <= degree && degree < 2 * UnitDegree + UnitDegree)
        {
            return Directions.FrontFrontRight;
        }        
        else if(2 * UnitDegree + UnitDegree <= degree && degree < 4 * UnitDegree + UnitDegree)
        {
            return Directions.FrontRight;
        }        
        else if(4 * UnitDegree + UnitDegree <= degree && degree < 6 * UnitDegree + UnitDegree)
        {
            return Directions.RightFrontRight;
        }        
        else if(6 * UnitDegree + UnitDegree <= degree && degree < 8 * UnitDegree + UnitDegree)
        {
            return Directions.Right;
        }        
        else if(8 * UnitDegree + UnitDegree <= degree && degree < 10 * UnitDegree + UnitDegree)
        {
            return Directions.RightBackRight;
        }        
        else if(10 * UnitDegree + UnitDegree <= degree && degree < 12 * UnitDegree + UnitDegree)
        {
            return Directions.BackRight;
        }        
        else if(12 * UnitDegree + UnitDegree <= degree && degree < 14 * UnitDegree + UnitDegree)
        {
            return Directions.BackBackRight;
        }        
        else if(14 * UnitDegree + UnitDegree <= degree || degree < -14 * UnitDegree - UnitDegree)
        {
            return Directions.Back;
        }        
        else if(-14 * UnitDegree - UnitDegree <= degree && degree < -12 * UnitDegree - UnitDegree)
        {
            return Directions.BackBackLeft;
        }        
        else if(-12 * UnitDegree - UnitDegree <= degree && degree < -10 * UnitDegree - UnitDegree)
        {
            return Directions.BackLeft;
        }        
        else if(-10 * UnitDegree - UnitDegree <= degree && degree < -8 * UnitDegree - UnitDegree)
        {
            return Directions.LeftBackLeft;
        }        
        else if(-8 * UnitDegree - UnitDegree <= degree && degree < -6 * UnitDegree - UnitDegree)
        {
            return Directions.Left;
        }        
        else if(-6 * UnitDegree - UnitDegree <= degree && degree < -4 * UnitDegree - UnitDegree)
        {
            return Directions.LeftFrontLeft;
        }        
        else if(-4 * UnitDegree - UnitDegree <= degree && degree < -2 * UnitDegree - UnitDegree)
        {
            return Directions.FrontLeft;
        }        
        else if(-2 * UnitDegree - UnitDegree <= degree && degree < -UnitDegree)
        {
            return Directions.FrontFrontLeft;
        }        
        else
        {   
            // ありえない
            return Directions.Center;
        }
    }

    /// <summary>
    /// 8方向を求める
    /// </summary>
    public static Directions AngleToEightDirection(float degree)
    {
        // These are eight 45 degree sectors whose edges are the odd sixteen-direction constants,
        // so 30 gives FrontRight because 22.5 <= 30 < 67.5. Back again wraps across ±180, only NaN
        // reaches Center, and only the four main and four diagonal directions are returned.
        if(FFL <= degree && degree < FFR)
        {
            return Directions.Front;
        }
        else if(FFR <= degree && degree < RFR)
        {
            return Directions.FrontRight;
        }        
        else if(RFR <= degree && degree < RBR)
        {
            return Directions.Right;
        }        
        else if(RBR <= degree && degree < BBR)
        {
            return Directions.BackRight;
        }        
        else if(BBR <= degree || degree < BBL)
        {
            return Directions.Back;
        }        
        else if(BBL <= degree && degree < LBL)
        {
            return Directions.BackLeft;
        }        
        else if(LBL <= degree && degree < LFL)
        {
            return Directions.Left;
        }        
        else if(LFL <= degree && degree < FFL)
        {
            return Directions.FrontLeft;
        }        
        else
        {   
            // ありえない
            return Directions.Center;
        }
    }   

    public static float DirectionToAngle(Directions direction)
    {
        // This matches exact values, so Center shares Front's angle of 0 and any combination of
        // bits throws. Passing the result to AngleToDirection gives back the same direction,
        // because each centre lies inside its own sector; for example, -180 is below -168.75.
        switch (direction)
        {
            case Directions.Center:
            case Directions.Front:
                return F;  // 正面
            case Directions.FrontFrontRight:
                return FFR;  // 正面右より
            case Directions.FrontRight:
                return FR;  // 正面と右の間
            case Directions.RightFrontRight:
                return RFR;  // 右より正面
            case Directions.Right:
                return R;  // 右
            case Directions.RightBackRight:
                return RBR;  // 右より背面
            case Directions.BackRight:
                return BR;  // 背面と右の間
            case Directions.BackBackRight:
                return BBR;  // 背面より右
            case Directions.Back:
                return B;  // 背面
            case Directions.BackBackLeft:
                return BBL;  // 背面より左
            case Directions.BackLeft:
                return BL;  // 背面と左の間
            case Directions.LeftBackLeft:
                return LBL;  // 左より背面
            case Directions.Left:
                return L;  // 左
            case Directions.LeftFrontLeft:
                return LFL;   // 左より正面
            case Directions.FrontLeft:
                return FL;  // 正面と左の間
            case Directions.FrontFrontLeft:
                return FFL;  // 正面より左
            default:
                throw new System.InvalidOperationException($"16方向ではない。{direction}");
        }
    }

    /// <summary>
    /// 16方向のいずれかのベクトルを求める
    /// 40度方向なんかはないので注意
    /// </summary>
    /// <param name="direction"></param>
    /// <param name="forward"></param>
    /// <returns></returns>
    public static Vector3 DirectionToVector3(Directions direction, Vector3 forward)
    {
        // Center gives a zero vector instead of the forward vector that angle 0 would produce.
        // Otherwise forward is rotated about world up by the sector angle, with positive angles
        // turning right, and keeps its length; combined flags throw through DirectionToAngle.
        if(direction == Directions.Center)
        {
            return Vector3.zero;
        }        
        // 回転（Quaternion）
        return Quaternion.AngleAxis(DirectionToAngle(direction), Vector3.up) * forward;
    }

    public static Directions GetDirection(Transform self, Vector3 targetPosition)
    {   
        // SignedAngle measures the angle between the full 3D vectors and takes only its sign from
        // the up axis, so a height difference also widens the angle; Unity returns 0 for a
        // near-zero vector, so a target at self's position gives Front.
        Vector3 selfToTarget = targetPosition - self.position;
        // 向きを取得
        float degree = Vector3.SignedAngle(self.forward, selfToTarget, Vector3.up);
        return AngleToDirection(degree);
    } 
    
    public static Directions GetDirection(Vector3 selfPosition, Vector3 selfForward, Vector3 targetPosition)
    {   
        // Same as the Transform overload, but position and forward are passed in directly.
        Vector3 selfToTarget = targetPosition - selfPosition;
        // 向きを取得
        float degree = Vector3.SignedAngle(selfForward, selfToTarget, Vector3.up);
        return AngleToDirection(degree);
    } 

    /// <summary>
    /// Takes an offset the caller has already computed instead of a target position.
    /// </summary>
    public static Directions GetDirection(Vector3 selfForward, Vector3 selfToTarget)
    {
        // 向きを取得
        float degree = Vector3.SignedAngle(selfForward, selfToTarget, Vector3.up);
        return AngleToDirection(degree);
    }      

    public static Directions GetEightDirection(Transform self, Vector3 targetPosition)
    {   
        // Mirrors GetDirection but classifies into eight sectors through AngleToEightDirection.
        Vector3 selfToTarget = targetPosition - self.position;
        // 向きを取得
        float degree = Vector3.SignedAngle(self.forward, selfToTarget, Vector3.up);
        return AngleToEightDirection(degree);
    }                   

    public static Directions GetEightDirection(Vector3 selfPosition, Vector3 selfForward, Vector3 targetPosition)
    {   
        Vector3 selfToTarget = targetPosition - selfPosition;
        // 向きを取得
        float degree = Vector3.SignedAngle(selfForward, selfToTarget, Vector3.up);
        return AngleToEightDirection(degree);
    } 
    
    public static Directions GetEightDirection(Vector3 selfForward, Vector3 selfToTarget)
    {
        // 向きを取得
        float degree = Vector3.SignedAngle(selfForward, selfToTarget, Vector3.up);
        return AngleToEightDirection(degree);
    }     

    public static Directions PadToDirection(Vector2 vector)
    {
        // Only an exact zero counts as no input; any tiny stick offset still maps to a sector.
        if(vector.Equals(Vector2.zero))
        {   
            return Directions.Center;
        }        
        // 向きを取得
        float degree = Vector2.SignedAngle(vector, Vector2.up);
        // The angle runs from the stick vector to up, and Vector2.SignedAngle is positive
        // counter-clockwise. So stick right (1, 0) gives +90 and Right, and stick left gives -90
        // and Left; swapping the arguments would mirror left and right.
        return AngleToDirection(degree);
    }
}
