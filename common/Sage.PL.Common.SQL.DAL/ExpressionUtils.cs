using System;
using System.Linq;
using System.Linq.Expressions;

namespace Sage.PL.Common.SQL.DAL
{
    /// <summary>
    /// Helpers for queries whose element type is known only at run time.
    /// </summary>
    public static class ExpressionUtils
    {
        /// <summary>
        /// Adds a Where condition written against T to a query of another element type: each
        /// member of T the condition reads is read from the element's member of the same name.
        /// </summary>
        public static IQueryable AddCondition<T>(this IQueryable source, Expression<Func<T, bool>> condition)
        {
            var parameter = Expression.Parameter(source.ElementType, condition.Parameters[0].Name);
            var body = new MemberRebinder(condition.Parameters[0], parameter).Visit(condition.Body);
            var predicate = Expression.Lambda(body, parameter);
            var where = Expression.Call(typeof(Queryable), nameof(Queryable.Where),
                new[] { source.ElementType }, source.Expression, Expression.Quote(predicate));
            return source.Provider.CreateQuery(where);
        }

        private class MemberRebinder : ExpressionVisitor
        {
            private readonly ParameterExpression from;
            private readonly ParameterExpression to;

            public MemberRebinder(ParameterExpression from, ParameterExpression to)
            {
                this.from = from;
                this.to = to;
            }

            protected override Expression VisitMember(MemberExpression node)
            {
                if (node.Expression == from)
                    return Expression.PropertyOrField(to, node.Member.Name);
                return base.VisitMember(node);
            }

            protected override Expression VisitParameter(ParameterExpression node)
            {
                return node == from ? to : base.VisitParameter(node);
            }
        }
    }
}
