/*
 * Combines predicate lambdas into one lambda for filtering, and reads dotted member paths from
 * property lambdas. And and Or go through Compose, which rebinds the second lambda's parameters to
 * the first's so both bodies share one parameter list. GetPath walks member accesses from the
 * outermost inward.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;

namespace NorbeVio.Core.Helpers
{
    public static class ExpressionHelper
    {
        public static Expression<Func<T, bool>> BuildWhereExpression<T>(params Expression<Func<T, bool>>[] predicates)
        {
            // No predicates yields null; null entries are skipped because Compose returns the
            // other operand.
            var expression = predicates.FirstOrDefault();
            foreach (var predicate in predicates.Skip(1))
            {
                expression = expression.And(predicate);
            }
            return expression;
        }

        public static Expression<Func<T, bool>> And<T>(this Expression<Func<T, bool>> first,
            Expression<Func<T, bool>> second)
        {
            return first.Compose<Func<T, bool>>(second, Expression.AndAlso);
        }

        public static Expression<Func<T, bool>> Or<T>(this Expression<Func<T, bool>> first,
            Expression<Func<T, bool>> second)
        {
            return first.Compose<Func<T, bool>>(second, Expression.OrElse);
        }

        private static Expression<T> Compose<T>(this Expression<T> first, Expression<T> second,
            Func<Expression, Expression, Expression> merge)
        {
            // Extension calls on a null first still reach here, so a null side simply yields the
            // other lambda.
            if (first == null || second == null)
            {
                return first ?? second;
            }

            // Parameters are paired by position, so the second lambda's parameter maps to the
            // first lambda's. Without this the merged body would refer to a parameter the new
            // lambda does not declare.
            var map = first.Parameters
                .Select((f, i) => new { f, s = second.Parameters[i] })
                .ToDictionary(p => p.s, p => p.f);

            var secondBody = ParameterRebinder.ReplaceParameters(map, second.Body);

            return Expression.Lambda<T>(merge(first.Body, secondBody), first.Parameters);
        }

        private class ParameterRebinder : ExpressionVisitor
        {
            private readonly Dictionary<ParameterExpression, ParameterExpression> map;

            private ParameterRebinder(Dictionary<ParameterExpression, ParameterExpression> map)
            {
                this.map = map ?? new Dictionary<ParameterExpression, ParameterExpression>();
            }

            public static Expression ReplaceParameters(Dictionary<ParameterExpression, ParameterExpression> map, Expression exp)
            {
                return new ParameterRebinder(map).Visit(exp);
            }

            protected override Expression VisitParameter(ParameterExpression p)
            {
                ParameterExpression replacement;
                if (map.TryGetValue(p, out replacement))
                {
                    p = replacement;
                }
                return base.VisitParameter(p);
            }
        }

        public static string GetPath<TEntity>(Expression<Func<TEntity, object>> expr)
        {
            MemberExpression me = null;
            // Value-type members appear boxed in a Convert node, which is peeled off to reach the
            // member access.
            if (expr.Body.NodeType == ExpressionType.Convert || expr.Body.NodeType == ExpressionType.ConvertChecked)
            {
                me = ((expr.Body as UnaryExpression)?.Operand) as MemberExpression;
            }
            else
            {
                me = expr.Body as MemberExpression;
            }

            var stack = new Stack<string>();

            // For x => x.Order.Customer.Name this pushes Name, Customer, Order, so the join gives
            // "Order.Customer.Name"; a body that is not a member access gives an empty string.
            while (me != null)
            {
                stack.Push(me.Member.Name);
                me = me.Expression as MemberExpression;
            }

            return string.Join(".", stack);
        }

        public static bool PathEquals<TEntity>(string path1, Expression<Func<TEntity, object>> path2)
        {
            return string.Equals(path1, GetPath(path2));
        }

        public static string GetPath<TEntity, TProperty>(Expression<Func<TEntity, TProperty>> expr)
        {
            // Value-type bodies get a Convert so the lambda fits Func<TEntity, object>; the other
            // overload strips it again.
            return GetPath(Expression.Lambda<Func<TEntity, object>>(
                typeof(TProperty).IsValueType ? Expression.Convert(expr.Body, typeof(object)) : expr.Body, expr.Parameters));
        }
    }
}
