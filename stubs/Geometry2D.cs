// Stand-in for the 2D geometry helpers of the sprite-cutting library that LinearCut and ComplexCut
// were written against: points in doubles, point pairs and triples, and segment crossing.
using System;
using System.Collections.Generic;

public class Vector2D
{
    public double x;
    public double y;

    public Vector2D(double _x, double _y)
    {
        x = _x;
        y = _y;
    }

    public Vector2D(Vector2D _point) : this(_point.x, _point.y)
    {
    }

    public Vector2D Copy() => new Vector2D(this);

    /// <summary>
    /// Moves the point the distance along the direction, in radians.
    /// </summary>
    public void Push(double _direction, double _distance)
    {
        x += Math.Cos(_direction) * _distance;
        y += Math.Sin(_direction) * _distance;
    }

    /// <summary>
    /// The direction from b to a.
    /// </summary>
    public static double Atan2(Vector2D _a, Vector2D _b) => Math.Atan2(_a.y - _b.y, _a.x - _b.x);
}

public class Pair2D
{
    public Vector2D A;
    public Vector2D B;

    public Pair2D(Vector2D _a, Vector2D _b)
    {
        A = _a;
        B = _b;
    }
}

public class DoublePair2D
{
    public Vector2D A;
    public Vector2D B;
    public Vector2D C;

    /// <summary>
    /// Every point with the one before and after it, as A, B and C, wrapping round the ends whatever
    /// the flag; ComplexCut drops the corners at the ends itself.
    /// </summary>
    public static List<DoublePair2D> GetList(List<Vector2D> _points, bool _closed)
    {
        var _list = new List<DoublePair2D>();
        int _count = _points.Count;
        for (int i = 0; i < _count; ++i)
        {
            _list.Add(new DoublePair2D { A = _points[(i + _count - 1) % _count], B = _points[i], C = _points[(i + 1) % _count] });
        }
        return _list;
    }
}

public static class Math2D
{
    /// <summary>
    /// The point where the two segments cross, or null.
    /// </summary>
    public static Vector2D GetPointLineIntersectLine(Pair2D _first, Pair2D _second)
    {
        double _rx = _first.B.x - _first.A.x, _ry = _first.B.y - _first.A.y;
        double _sx = _second.B.x - _second.A.x, _sy = _second.B.y - _second.A.y;
        double _denominator = _rx * _sy - _ry * _sx;
        if (_denominator == 0)
        {
            return null;
        }
        double _qx = _second.A.x - _first.A.x, _qy = _second.A.y - _first.A.y;
        double _t = (_qx * _sy - _qy * _sx) / _denominator;
        double _u = (_qx * _ry - _qy * _rx) / _denominator;
        return _t < 0 || _t > 1 || _u < 0 || _u > 1 ? null : new Vector2D(_first.A.x + _t * _rx, _first.A.y + _t * _ry);
    }
}
